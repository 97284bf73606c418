/*
 * Runs the server window against a fresh data directory and a NorlavioClient, checking each
 * request's reply, the online count and the share list, then what happens on close, on a missing
 * data directory and in the registration dialog.
 */
using System.IO;
using System.Windows.Forms;
using courseware.net;
using CWN_server;
using Xunit;

namespace Tests
{
	public class ServerTests
	{
		[Fact]
		public void ServerAnswersEveryRequestKindAndCountsOnlineClients()
		{
			string dir = Helpers.MakeDataDir();
			ServerWin win = Helpers.StartServer(dir);
			Label online = Helpers.Get<Label>(win, "lblOnline");
			Assert.Contains("18765", Helpers.Get<TextBox>(win, "txtInfo").Text);
			Assert.Contains("0", online.Text);
			Assert.Contains("CWNServer", File.ReadAllText(Path.Combine(Helpers.Temp, "shares")));

			NorlavioClient client = new NorlavioClient("127.0.0.1", Helpers.Port);
			client.Send("<BEGIN:10.0.0.9>");
			// The reply joins three tagged paths, each built from the data directory with a
			// backslash.
			Assert.Equal("DBCONFIG:" + dir + @"\dbconfig.xml" + "DATAXML:" + dir + @"\data.xml" + "CWCONFIG:" + dir + @"\cwconfig.xml", client.LastMsg);
			client.Send("<INFO:10.0.0.9>金太阳\\一年级");
			Assert.Equal(dir + @"\金太阳\一年级\play.exe", client.LastMsg);
			client.Send("<TEST:10.0.0.9>");
			Assert.Equal("<TEST>OK", client.LastMsg);
			client.Send("<SEARCH:10.0.0.9>");
			Assert.Equal("Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + dir + @"\data.mdb", client.LastMsg);
			client.Send("HELLO");
			Assert.Contains("请求的字段有误", client.LastMsg);
			// Pumped so the window can update its online label for the connected client.
			Helpers.Pump();
			Assert.Contains("1", online.Text);

			// closing with a client online asks first; Cancel keeps the server
			Assert.Single(Helpers.Answer(() => win.Close(), DialogResult.Cancel), m => m.Contains("还有 1"));
			Assert.False(win.IsDisposed);

			// Ending the session drops the online count back to zero.
			client.Send("<EOF:10.0.0.9>");
			Helpers.Pump();
			Assert.Contains("0", online.Text);
			win.Close();
			Assert.DoesNotContain("CWNServer", File.ReadAllText(Path.Combine(Helpers.Temp, "shares")));
			// Once the window is closed the server no longer answers, so sending throws.
			Assert.Throws<System.Net.Sockets.SocketException>(() => client.Send("<TEST:10.0.0.9>"));
		}

		[Fact]
		public void MissingDataDirectoryStopsTheServer()
		{
			ServerWin win = null;
			// No results are given, so the single error box is answered OK and the window ends
			// disposed.
			var seen = Helpers.Answer(() => win = Helpers.StartServer(Path.Combine(Helpers.Temp, "missing")));
			Assert.Single(seen, m => m.Contains("主数据目录不存在") && m.Contains("missing"));
			Assert.True(win.IsDisposed);
		}

		[Fact]
		public void RegistrationShowsTheUserSerialAndSavesNoWrongCode()
		{
			InputSerialNum dialog = new InputSerialNum();
			dialog.Show();
			Helpers.Pump();
			// The user serial shown is the encrypted MAC address.
			Assert.Equal(StringEncrypt.Encrypt(StringEncrypt.GetMacAddress()), Helpers.Get<TextBox>(dialog, "txtUserSerialNum").Text);

			// The click handler is invoked with null sender and arguments; an empty code shows one
			// message.
			Assert.Single(Helpers.Answer(() => Helpers.Call(dialog, "btnConfirm_Click", null, null)), m => m.Contains("您没有输入注册码"));
			Helpers.Get<TextBox>(dialog, "txtRegisterNum").Text = "WRONG-CODE";
			Helpers.Call(dialog, "btnConfirm_Click", null, null);
			Assert.True(string.IsNullOrEmpty(new CheckReg().GetSerialNum()));
			dialog.Close();
		}
	}
}
