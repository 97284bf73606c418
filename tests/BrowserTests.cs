/*
 * Integration tests that drive the client's norlavio form against a live ServerWin serving a
 * temporary data directory. The constructor builds that directory: a small tree in data.xml, one
 * leaf folder with a script play.exe and an 8-pixel preview, and a SQLite data.mdb with two
 * TextContent rows. It then points the client's norlavio.ini at 127.0.0.1. Run starts both
 * windows, runs one job and closes both even when an assertion fails. Form handlers are called by
 * name through Helpers.Call, and message boxes are answered through Helpers.Answer.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using courseware.net;
using CWN_server;
using Mono.Data.Sqlite;
using Xunit;

namespace Tests
{
	// The browser's jobs through the norlavio form, against the server window on a small data directory.
	public class BrowserTests
	{
		private readonly string dir = Helpers.MakeDataDir();

		public BrowserTests()
		{
			File.WriteAllText(Path.Combine(dir, "data.xml"), "<data><Node Name=\"金太阳\"><Node Name=\"一年级\"><Node Name=\"上册\"/><Node Name=\"下册\"/></Node></Node></data>");
			string leaf = Path.Combine(dir, "金太阳", "一年级", "上册");
			Directory.CreateDirectory(leaf);
			// play.exe is a shell script that writes its arguments to an args file beside it, so a
			// test can check how the client launched it.
			File.WriteAllText(Path.Combine(leaf, "play.exe"), "#!/bin/sh\necho \"$@\" > \"$(dirname \"$0\")/args\"\n");
			// Made executable so the client can start it.
			Mono.Unix.Native.Syscall.chmod(Path.Combine(leaf, "play.exe"), Mono.Unix.Native.FilePermissions.ACCESSPERMS);
			// 8 pixels wide so it can be told apart from the default picture, which the test
			// expects to be 32 wide.
			new Bitmap(8, 8).Save(Path.Combine(leaf, "norlavio.jpg"), ImageFormat.Jpeg);
			using (SqliteConnection conn = new SqliteConnection("Data Source=" + Path.Combine(dir, "data.mdb")))
			{
				conn.Open();
				// Creates the tables from data.sql in the data directory before any rows are
				// inserted.
				new SqliteCommand(File.ReadAllText(Path.Combine(dir, "data.sql")), conn).ExecuteNonQuery();
				new SqliteCommand("INSERT INTO Edition VALUES (1, '人教版'); INSERT INTO grade VALUES (1, '一年级'); INSERT INTO module VALUES (1, 'M1'); INSERT INTO volume VALUES (1, '上册'); INSERT INTO unit VALUES (1, 'Unit1')", conn).ExecuteNonQuery();
				// Rows for the search test: "hell" with the first search type finds Hello, and
				// "banana" with the second finds Goodbye.
				foreach (string[] row in new[] { new[] { "Hello", "apple" }, new[] { "Goodbye", "banana" } })
				{
					SqliteCommand cmd = new SqliteCommand("INSERT INTO TextContent (e_id, g_id, m_id, v_id, u_id, title, content) VALUES (1, 1, 1, 1, 1, @title, @content)", conn);
					cmd.Parameters.AddWithValue("@title", row[0]);
					cmd.Parameters.AddWithValue("@content", row[1]);
					cmd.ExecuteNonQuery();
				}
			}
			// Writes the client's settings file beside the executable, so the form connects to
			// this server when it starts.
			File.WriteAllText(Path.Combine(Application.StartupPath, "norlavio.ini"), "[norlavio]\nIP=127.0.0.1\nPort=" + Helpers.Port + "\n");
		}

		private static string Status(norlavio form)
		{
			return Helpers.Get<StatusBar>(form, "statusBar1").Panels[0].Text;
		}

		// Starts the server window on the data directory and the browser against it, then runs job.
		private void Run(System.Action<norlavio, ServerWin> job)
		{
			ServerWin server = Helpers.StartServer(dir);
			norlavio form = new norlavio();
			form.Show();
			Helpers.Pump();
			try { job(form, server); }
			finally
			{
				// Any message box shown while the form is disposed is answered with Cancel.
				Helpers.Answer(() => form.Dispose(), DialogResult.Cancel);
				Helpers.Answer(() => server.Close());
			}
		}

		[Fact]
		public void LoadsTreeAndSearchTypesAndPreviewsAndOpensCourseware()
		{
			Run((form, server) =>
			{
				TreeView tv = Helpers.Get<TreeView>(form, "tv_pro");
				Assert.Equal("成功连接到服务器！", Status(form));
				// Five search types are expected in the combo box after loading.
				Assert.Equal(5, Helpers.Get<ComboBox>(form, "cbxSearchType").Items.Count);
				TreeNode grade = tv.Nodes[0].Nodes[0];
				Assert.Equal(new[] { "上册", "下册" }, grade.Nodes.Cast<TreeNode>().Select(n => n.Text));

				// preview: a leaf shows its norlavio.jpg, a branch the default picture
				PictureBox pbx = Helpers.Get<PictureBox>(form, "pbx_main");
				// Selecting a leaf loads its preview on a separate thread, so the test pumps
				// messages before checking the width.
				Helpers.Call(form, "tv_pro_AfterSelect", tv, new TreeViewEventArgs(grade.Nodes[0], TreeViewAction.ByMouse));
				Helpers.Pump(1000);
				Assert.Equal(8, pbx.Image.Width);
				Helpers.Call(form, "tv_pro_AfterSelect", tv, new TreeViewEventArgs(grade, TreeViewAction.ByMouse));
				Assert.Equal(32, pbx.Image.Width);

				// the picture thread reads its own reply, though the window's thread asks meanwhile
				NorlavioClient client = Helpers.Get<NorlavioClient>(form, "client");
				string reply = null;
				AutoResetEvent sent = new AutoResetEvent(false), asked = new AutoResetEvent(false);
				// The picture thread sends TEST, then waits while this thread sends INFO on the
				// same client before reading LastMsg; it must still see its own TEST reply.
				Thread picture = new Thread(() => { client.Send("<TEST:127.0.0.1>"); sent.Set(); asked.WaitOne(); reply = client.LastMsg; });
				picture.Start();
				sent.WaitOne();
				client.Send("<INFO:127.0.0.1>金太阳\\一年级\\上册");
				asked.Set();
				picture.Join();
				Assert.Equal("<TEST>OK", reply);

				// open: Enter on a leaf starts play.exe with the open mode
				string args = Path.Combine(dir, "金太阳", "一年级", "上册", "args");
				tv.SelectedNode = grade.Nodes[0];
				Helpers.Call(form, "tv_pro_KeyUp", tv, new KeyEventArgs(Keys.Enter));
				Helpers.Pump(1000);
				Assert.Equal("文件已找到!", Status(form));
				// The args file holds the argument the client passed to play.exe.
				Assert.Equal("_norlavio____Instance1", File.ReadAllText(args).Trim());
				tv.SelectedNode = grade.Nodes[1];
				Helpers.Call(form, "tv_pro_DoubleClick", tv, null);
				// 下册 has no play.exe, so the status bar reports the missing file by its path.
				Assert.EndsWith("下册\\play.exe 文件不存在！", Status(form));
			});
		}

		[Fact]
		public void SearchFindsMatchingRowsByTypeAndTestsTheNetworkAndExits()
		{
			Run((form, server) =>
			{
				TextBox text = Helpers.Get<TextBox>(form, "txtSearch");
				ComboBox type = Helpers.Get<ComboBox>(form, "cbxSearchType");
				ListView list = Helpers.Get<ListView>(form, "fileList");
				text.Text = "hell";
				type.SelectedIndex = 0;
				Helpers.Call(form, "btnSearch_Click", null, null);
				Assert.Equal("共找到 1 条记录！", Status(form));
				Assert.Equal("人教版 一年级 上册 Unit1 Hello", list.Items[0].Text);
				text.Text = "banana";
				type.SelectedIndex = 1;
				Helpers.Call(form, "btnSearch_Click", null, null);
				Assert.Equal("人教版 一年级 上册 Unit1 Goodbye", list.Items.Cast<ListViewItem>().Single().Text);
				list.Items[0].Selected = true;
				// Double-clicking a result shows exactly one message, naming the folder of that
				// courseware.
				Assert.Single(Helpers.Answer(() => Helpers.Call(form, "fileList_DoubleClick", list, null)), m => m.Contains("人教小学英语\\一年级上册\\"));
				text.Text = "nothing";
				Assert.Single(Helpers.Answer(() => Helpers.Call(form, "btnSearch_Click", null, null)), m => m == "没有找到符合条件的记录！");

				Assert.Single(Helpers.Answer(() => Helpers.Call(form, "menuItem5_Click", null, null)), m => m == "服务器连接正常！");
				// Closing the server makes the next network test report that the server is not
				// open.
				Helpers.Answer(() => server.Close());
				Assert.Single(Helpers.Answer(() => Helpers.Call(form, "menuItem5_Click", null, null)), m => m.StartsWith("服务器没有打开"));

				// exit from the menu asks once, then the window closes
				Assert.Single(Helpers.Answer(() => Helpers.Call(form, "menuItem4_Click", null, null), DialogResult.OK, DialogResult.Cancel), m => m == "确认退出程序吗？");
				Assert.True(form.IsDisposed);
				Helpers.Pump(); // takes the quit message that Application.Exit posts, so later message boxes stay open
			});
		}
	}
}
