/*
 * Holds read-only message strings shown to the user in message boxes and status text; the class
 * keeps no state beyond them. Entries containing {0} or {1} are composite-format templates that
 * callers fill with string.Format, and the rest are shown as they are.
 */
namespace CWN_server
{
	/// <summary>
	/// MessageString 的摘要说明。
	/// </summary>
	class MessageString
	{
		public MessageString()
		{}
		public static readonly string APPLICATIONNAME	=	"方直金太阳教育软件 V2.0";
		public static readonly string MESSAGEBOXCAPTION		=	"方直金太阳教育软件 V2.0";
		public static readonly string	REGISTIONFAIL			=	 "您的注册码不正确！\n请与方直科技联系！邮件地址：support@mail.example\n\n请使用正版软件，方直科技 版权所有！";
		/// <summary>
		/// {0} takes the current number of online users.
		/// </summary>
		public static readonly string	ONLINEPERSON			=	"当前在线人数：{0} 人";
		public static readonly string	DATANOTEXISTS			=	"启动失败！\n\n 原因：主数据目录不存在！\n 详细信息：{0}";
		/// <summary>
		/// {0} is the local IP address and {1} the listening port.
		/// </summary>
		public static readonly string   DISPLAY_INITIALIZATION = "本机IP:   {0}\r\n侦听端口: {1}\r\n";
		public static readonly string   SERVER_INITIALIZATIONFAIL= "服务器初始化失败！ \r\n原因：{0} \r\n 服务器端程序将关闭！";
		public static readonly string   SINGLE_INSTANCE = "服务器端程序已在运行！";
		public static readonly string   SERVER_NETADAPTER_NONE = "您的机器上没装网卡，不能运行此程序！\n请装好网卡后再重试！";
		public static readonly string   SERVER_NETADAPTER_NOTFOUND = "不能获取到您的MAC地址！\r\n详细原因：{0}";
		/// <summary>
		/// {0} is the number of clients still connected when the server is closed.
		/// </summary>
		public static readonly string   EXIT_CLIENTNOTCLOSE = "还有 {0}  个用户连接在此服务器上！\n\n关闭可能导致客户运行不正确！确认是否关闭？";
		public static readonly string   CLIENTREQUEST_LIMITED = "连接错误！方直金太阳教育软件服务器连接的用户数已达上限！请与管理员联系！";
        public static readonly string   CLIENTREQUEST_NOTFIELD = "您请求的字段有误，请与管理员联系！";
        public static readonly string   SOCKET_ERROR = "服务器端 SOCKET 出错，请与管理员联系！\r\n详细原因：{0}";
        public static readonly string   APPLICATIONI_START_ERROR = "服务器不能启动！\r\n详细原因：{0}";
        public static readonly string REGISTER_ERROR = "您没有输入注册码！\n\n获取注册码请与当地金太阳经销商联系！";
        public static readonly string REGISTER_GENERALERROR = "用户序列号产生出现错误，请与当地金太阳经销商联系！";
    }
}
