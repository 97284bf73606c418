/*
 * Holds the client's user-facing message texts as static read-only strings. The application name
 * and the message box caption are taken from CWN_server.MessageString, so both programs show the
 * same ones. Entries containing {0} are format strings filled by string.Format with a detail such
 * as an exception message, this machine's IP or a record count.
 */
namespace courseware.net
{
	/// <summary>
	/// 客户端提示信息。
	/// </summary>
	class MessageString
	{
		public static readonly string APPLICATION_NAME = CWN_server.MessageString.APPLICATIONNAME;
		public static readonly string MESSAGE_TOOLTIP_CAPTION = CWN_server.MessageString.MESSAGEBOXCAPTION;
		public static readonly string SINGLE_INSTANCE = "客户端程序已在运行！";
		/// <summary>
		/// {0} receives the reason the client could not start.
		/// </summary>
		public static readonly string NORLAVIO_STARTFAIL = "客户端程序不能启动！\r\n详细原因：{0}";
		public static readonly string NORLAVIO_NOSETSERVER = "您没有设置服务器的IP地址和端口，程序将关闭！";
		public static readonly string SERVER_NOTOPENING = "找不到服务器，请在“工具→选项”中检查服务器的IP地址！";
		public static readonly string NORLAVIO_SUCCESSOPENING = "成功连接到服务器！";
		public static readonly string NORLAVIO_NETERROR = "网络错误：{0}";
		public static readonly string NORLAVIO_NETERRORTIP = "不能连接到服务器，请检查服务器端程序是否已启动！\r\n详细原因：{0}";
		/// <summary>
		/// {0} is this machine's IP address.
		/// </summary>
		public static readonly string NORLAVIO_USERLIMITED = "连接错误！服务器连接的用户数已达上限！本机IP：{0}\r\n请与管理员联系！";
		public static readonly string NORLAVIO_INITILAZESEARCHFAIL = "搜索类型初始化失败！";
		public static readonly string NORLAVIO_HELPNOSETUP = "没有安装帮助文件！";
		public static readonly string NORLAVIO_SERVERACCEPT = "服务器连接正常！";
		public static readonly string NORLAVIO_SERVERNOACCEPT = "服务器没有响应！";
		public static readonly string NORLAVIO_SERVERNOOPEN = "服务器没有打开！\r\n详细原因：{0}";
		public static readonly string NORLAVIO_EXITTIP = "确认退出程序吗？";
		public static readonly string NORLAVIO_NOSEARCH = "没有连接到服务器，不能搜索！";
		/// <summary>
		/// {0} is the number of rows the search returned; for one match the text reads 共找到 1 条记录！,
		/// as BrowserTests expects.
		/// </summary>
		public static readonly string NORLAVIO_SEARCH_FOUND = "共找到 {0} 条记录！";
		public static readonly string NORLAVIO_SEARCH_NOFOUND = "没有找到符合条件的记录！";
		public static readonly string NORLAVIO_SEARCH_DATABASEERROR = "数据库错误：{0}";
		/// <summary>
		/// {0} is the folder that holds the chosen courseware.
		/// </summary>
		public static readonly string NORLAVIO_SEARCH_CLICK = "该课件位于：{0}\r\n请在左边的目录中打开！";
		public static readonly string NORLAVIO_ONLYONE_OPEN = "只能打开一个课件！是否关闭已打开的课件？";
		public static readonly string OPTION_IPERROR = "请输入正确的服务器IP地址！";
		public static readonly string OPTION_PORTERROR = "请输入正确的端口号！";
	}
}
