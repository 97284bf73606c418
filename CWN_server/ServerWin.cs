/*
 * Runs the server as a single-instance Windows Forms window that shares the data directory and
 * answers client requests over TCP. Main checks the instance mutex, reads a MAC address and
 * compares the stored serial number with one derived from that address, offering InputSerialNum
 * once before giving up. On load, the form reads the data directory from the registry, creates the
 * network share if needed and starts a TcpListener on the configured Port, which a background
 * thread then serves. Each connection carries one request, read to the end of the stream, and gets
 * one reply. BEGIN and EOF requests add or remove the sender's IP in onlineIPs, whose count the
 * label shows.
 */
using System;
using System.Collections;
using System.Configuration;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;

namespace CWN_server
{
	/// <summary>
	/// 服务器窗口：共享主数据目录，侦听客户端请求。
	/// </summary>
	public class ServerWin : System.Windows.Forms.Form
	{
		private System.Windows.Forms.TextBox txtInfo;
		private System.Windows.Forms.Label lblOnline;
		private TcpListener listener;
		private NetShare share;
		private string dataPath;
		/// <summary>
		/// Set once the window has closed; Listen checks it so that the exception caused by
		/// stopping the listener is neither shown nor retried.
		/// </summary>
		private bool closing;
		/// <summary>
		/// Client IPs that have sent BEGIN and not yet EOF; the listener thread changes it under a
		/// lock, and the UI thread reads its count.
		/// </summary>
		private ArrayList onlineIPs = new ArrayList();
		/// <summary>
		/// Lets Display re-enter itself on the UI thread through BeginInvoke.
		/// </summary>
		private delegate void DisplayCallBack(string message);

		public ServerWin()
		{
			InitializeComponent();
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.txtInfo = new System.Windows.Forms.TextBox();
			this.lblOnline = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// txtInfo
			// 
			this.txtInfo.Location = new System.Drawing.Point(12, 12);
			this.txtInfo.Multiline = true;
			this.txtInfo.Name = "txtInfo";
			this.txtInfo.ReadOnly = true;
			this.txtInfo.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.txtInfo.Size = new System.Drawing.Size(360, 150);
			this.txtInfo.TabIndex = 0;
			// 
			// lblOnline
			// 
			this.lblOnline.Location = new System.Drawing.Point(12, 172);
			this.lblOnline.Name = "lblOnline";
			this.lblOnline.Size = new System.Drawing.Size(360, 20);
			// 
			// ServerWin
			// 
			this.ClientSize = new System.Drawing.Size(384, 200);
			this.Controls.Add(this.lblOnline);
			this.Controls.Add(this.txtInfo);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.Name = "ServerWin";
			this.Text = MessageString.APPLICATIONNAME;
			this.Load += new System.EventHandler(this.ServerWin_Load);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.ServerWin_Closing);
			this.Closed += new System.EventHandler(this.ServerWin_Closed);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		[STAThread]
		static void Main()
		{
			bool createNew;
			// Named mutex owned for the process lifetime; createNew is false when another instance
			// already holds it.
			Mutex newMutex = new Mutex(true, "CWN_server", out createNew);
			if (!createNew)
			{
				MessageBox.Show(MessageString.SINGLE_INSTANCE, MessageString.MESSAGEBOXCAPTION, MessageBoxButtons.OK, MessageBoxIcon.Hand);
				return;
			}
			try
			{
				string mac;
				try
				{
					mac = StringEncrypt.GetMacAddress();
				}
				catch (Exception ex)
				{
					MessageBox.Show(string.Format(MessageString.SERVER_NETADAPTER_NOTFOUND, ex.Message), MessageString.MESSAGEBOXCAPTION, MessageBoxButtons.OK, MessageBoxIcon.Hand);
					return;
				}
				// A null MAC means no adapter was found, as opposed to an exception raised while
				// looking.
				if (mac == null)
				{
					MessageBox.Show(MessageString.SERVER_NETADAPTER_NONE, MessageString.MESSAGEBOXCAPTION, MessageBoxButtons.OK, MessageBoxIcon.Hand);
					return;
				}
				if (!IsRegistered(mac))
				{
					// The dialog gets one chance to store a serial; the check is repeated, and the
					// program exits if it still fails.
					new InputSerialNum().ShowDialog();
					if (!IsRegistered(mac))
					{
						MessageBox.Show(MessageString.REGISTIONFAIL, MessageString.MESSAGEBOXCAPTION, MessageBoxButtons.OK, MessageBoxIcon.Hand);
						return;
					}
				}
				Application.Run(new ServerWin());
				// Keeps the mutex reachable until Application.Run returns, so it cannot be
				// collected and released while the window runs.
				GC.KeepAlive(newMutex);
			}
			catch (Exception ex)
			{
				MessageBox.Show(string.Format(MessageString.APPLICATIONI_START_ERROR, ex.Message), MessageString.MESSAGEBOXCAPTION, MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
		}

		private static bool IsRegistered(string mac)
		{
			// Registered means the stored serial equals the MAC encrypted and formatted by
			// StringEncrypt.
			return new CheckReg().GetSerialNum() == StringEncrypt.MakeString(StringEncrypt.Encrypt(mac));
		}

		private void ServerWin_Load(object sender, System.EventArgs e)
		{
			dataPath = new CheckReg().GetInstallPath();
			// Calling Close inside Load still ends the form; the return keeps the share and the
			// listener from being set up.
			if (string.IsNullOrEmpty(dataPath) || !Directory.Exists(dataPath))
			{
				MessageBox.Show(this, string.Format(MessageString.DATANOTEXISTS, dataPath), MessageString.MESSAGEBOXCAPTION, MessageBoxButtons.OK, MessageBoxIcon.Hand);
				Close();
				return;
			}
			share = new NetShare(CheckReg.softName, dataPath);
			// The share is only added when absent, so an existing share of the same name is
			// reused.
			if (!share.NetShareExists())
				share.NetShareAdd();
			int port;
			try
			{
				// int.Parse throws on a missing or non-numeric Port setting, and Start throws if
				// the port cannot be bound; both cases land in the catch below.
				port = int.Parse(ConfigurationManager.AppSettings["Port"]);
				listener = new TcpListener(IPAddress.Any, port);
				listener.Start();
			}
			catch (Exception ex)
			{
				MessageBox.Show(this, string.Format(MessageString.SERVER_INITIALIZATIONFAIL, ex.Message), MessageString.MESSAGEBOXCAPTION, MessageBoxButtons.OK, MessageBoxIcon.Hand);
				Close();
				return;
			}
			// Shows whichever address DNS lists first for this host, together with the port.
			txtInfo.Text = string.Format(MessageString.DISPLAY_INITIALIZATION, Dns.GetHostAddresses(Dns.GetHostName()).GetValue(0), port);
			lblOnline.Text = string.Format(MessageString.ONLINEPERSON, 0);
			// A background thread, so it does not keep the process alive after the window closes.
			Thread listenThread = new Thread(new ThreadStart(Listen));
			listenThread.IsBackground = true;
			listenThread.Start();
		}

		private void Listen()
		{
			// Serves one connection at a time, so a client that never ends its request holds up
			// all the others.
			while (!closing)
			{
				try
				{
					using (TcpClient tcp = listener.AcceptTcpClient())
					{
						NetworkStream ns = tcp.GetStream();
						// ReadToEnd returns only after the client shuts down its sending side; the
						// reply goes back on the same socket before it is disposed.
						byte[] reply = Encoding.UTF8.GetBytes(Answer(new StreamReader(ns, Encoding.UTF8).ReadToEnd()));
						ns.Write(reply, 0, reply.Length);
					}
				}
				catch (Exception ex)
				{
					// After ServerWin_Closed stops the listener, AcceptTcpClient throws; the
					// closing flag suppresses that message and the loop ends.
					if (!closing)
						Display(string.Format(MessageString.SOCKET_ERROR, ex.Message));
				}
			}
		}

		/// <summary>
		/// 回应客户端请求，如 &lt;BEGIN:ip&gt;、&lt;INFO:ip&gt;金太阳\一年级
		/// </summary>
		private string Answer(string request)
		{
			Match m = Regex.Match(request, @"^<(BEGIN|INFO|TEST|SEARCH|EOF):([^>]*)>(.*)$", RegexOptions.Singleline);
			if (!m.Success)
				return MessageString.CLIENTREQUEST_NOTFIELD;
			string ip = m.Groups[2].Value;
			// EOF reaches the default branch, which removes the IP.
			switch (m.Groups[1].Value)
			{
				case "BEGIN":
					lock (onlineIPs)
					{
						// Repeated BEGINs from one IP count only once.
						if (!onlineIPs.Contains(ip)) onlineIPs.Add(ip);
					}
					DisplayOnline();
					// Three full paths joined with no separator, each preceded by its label.
					return "DBCONFIG:" + dataPath + @"\dbconfig.xml" + "DATAXML:" + dataPath + @"\data.xml" + "CWCONFIG:" + dataPath + @"\cwconfig.xml";
				case "INFO":
					// The rest of the request is taken as a relative folder, so the example above
					// gives dataPath\金太阳\一年级\play.exe.
					return dataPath + @"\" + m.Groups[3].Value + @"\play.exe";
				case "TEST":
					return "<TEST>OK";
				case "SEARCH":
					// Jet OLE DB connection string pointing at data.mdb in the data directory.
					return "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + dataPath + @"\data.mdb";
				default:
					lock (onlineIPs)
					{
						onlineIPs.Remove(ip);
					}
					DisplayOnline();
					return string.Empty;
			}
		}

		private void DisplayOnline()
		{
			// Passing null refreshes only the online count.
			Display(null);
		}

		/// <summary>
		/// 显示信息，并更新在线人数（message 为 null 时只更新人数）
		/// </summary>
		private void Display(string message)
		{
			// Called from the listener thread; BeginInvoke queues the call on the UI thread
			// without waiting for it.
			if (InvokeRequired)
			{
				BeginInvoke(new DisplayCallBack(Display), new object[] { message });
				return;
			}
			if (message != null)
				txtInfo.AppendText(message + "\r\n");
			// The count is refreshed on every call, with or without a message.
			lblOnline.Text = string.Format(MessageString.ONLINEPERSON, onlineIPs.Count);
		}

		private void ServerWin_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Asks for confirmation only while clients are online; any answer other than OK
			// cancels the close.
			if (onlineIPs.Count > 0 && MessageBox.Show(this, string.Format(MessageString.EXIT_CLIENTNOTCLOSE, onlineIPs.Count), MessageString.MESSAGEBOXCAPTION, MessageBoxButtons.OKCancel, MessageBoxIcon.Question) != DialogResult.OK)
				e.Cancel = true;
		}

		private void ServerWin_Closed(object sender, System.EventArgs e)
		{
			// Set before the listener is stopped, so the exception that Stop causes in Listen is
			// not displayed; the share is then removed.
			closing = true;
			if (listener != null)
				listener.Stop();
			if (share != null)
				share.NetShareDelete();
		}
	}
}
