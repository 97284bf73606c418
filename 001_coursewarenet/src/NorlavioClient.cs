using System.IO;
using System.Net.Sockets;
using System.Text;

namespace courseware.net
{
	/// <summary>
	/// 与服务器通讯：每个请求一个连接，发送后读取全部回复。
	/// </summary>
	public class NorlavioClient
	{
		private string serverIP;
		private int serverPort;
		private string lastMsg;
		public NorlavioClient(string ip, int port)
		{
			serverIP = ip;
			serverPort = port;
		}
		/// <summary>
		/// 最后一次收到的回复
		/// </summary>
		public string LastMsg
		{
			get { return lastMsg; }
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
				lastMsg = new StreamReader(ns, Encoding.UTF8).ReadToEnd();
			}
		}
	}
}
