/*
 * Sends one request per TCP connection and keeps the whole reply per thread. Send connects, writes
 * the UTF-8 message and shuts down its sending side so the server's ReadToEnd can finish, then
 * reads until the server closes the connection.
 */
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace courseware.net
{
	/// <summary>
	/// 与服务器通讯：每个请求一个连接，发送后读取全部回复。
	/// </summary>
	public class NorlavioClient
	{
		private string serverIP;
		private int serverPort;
		/// <summary>
		/// ThreadLocal, so a Send on one thread cannot overwrite another thread's reply; LastMsg is
		/// null on a thread that has not sent anything yet.
		/// </summary>
		private ThreadLocal<string> lastMsg = new ThreadLocal<string>();
		public NorlavioClient(string ip, int port)
		{
			serverIP = ip;
			serverPort = port;
		}
		/// <summary>
		/// 本线程最后一次收到的回复（预览图线程与界面线程各用各的）
		/// </summary>
		public string LastMsg
		{
			get { return lastMsg.Value; }
		}
		public void Send(string message)
		{
			using (TcpClient tcp = new TcpClient())
			{
				tcp.Connect(serverIP, serverPort);
				NetworkStream ns = tcp.GetStream();
				byte[] data = Encoding.UTF8.GetBytes(message);
				ns.Write(data, 0, data.Length);
				tcp.Client.Shutdown(SocketShutdown.Send);
				lastMsg.Value = new StreamReader(ns, Encoding.UTF8).ReadToEnd();
			}
		}
	}
}
