/*
 * Main window of a client for a courseware server. On start it reads the server address from an
 * ini file, asking through the options dialog if it is missing or malformed. When the window is
 * first shown it sends a BEGIN request and takes three paths from the reply: search types, the
 * course tree XML and the open-mode settings. Every request is a client.Send followed by reading
 * client.LastMsg, so each reply must be read before the next Send. Leaf selections fetch a preview
 * picture on a worker thread, and searches query a database whose connection string the server
 * returns. Opening an item launches the executable the server names.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms; 
using System.Threading;
using System.IO;
using System.Data;
using System.Data.OleDb;
using System.Xml;
using System.Diagnostics;
using System.Text;
using System.Text.RegularExpressions;
using System.Net;
using System.Net.Sockets;

namespace courseware.net
{
	public class norlavio : System.Windows.Forms.Form
	{
		private System.Windows.Forms.StatusBar statusBar1;
		private System.Drawing.Icon m_NetOkIcon;
		private System.Drawing.Icon m_NetDownIcon;
		/// <summary>
		/// Lets status-bar updates made on another thread be re-run on the UI thread.
		/// </summary>
		private delegate void UpdateStatusBarTextCallBack(string text,Icon icon);
		/// <summary>
		/// Passes a null icon, so the icon in panel 1 is left as it is.
		/// </summary>
		private void DisplayMessageIntoStatus(string message)
		{
			DisplayMessageIntoStatus(message,null);
		}
		/// <summary>
		/// Called off the UI thread, it re-enters itself through Invoke, which blocks until the UI
		/// thread has run it. Panels 0 and 1 exist only after Initialize adds them, so this must
		/// not run before that.
		/// </summary>
		private void DisplayMessageIntoStatus(string message,Icon icon)
		{
			if(statusBar1.InvokeRequired==true)
			{
				UpdateStatusBarTextCallBack statusBarText=new UpdateStatusBarTextCallBack(DisplayMessageIntoStatus);                
                this.Invoke(statusBarText,new object [] {message,icon});
			}
			else
			{
				statusBar1.Panels[0].Text=message;
				if(icon!=null)
					statusBar1.Panels[1].Icon=icon;
			}
		}

		/// <summary>
		/// 必需的设计器变量。
		/// </summary>
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem menuItem2;
		private System.Windows.Forms.MenuItem menuItem3;
		private System.Windows.Forms.MenuItem menuItem4;
		private System.Windows.Forms.MenuItem menuItem5;
		private System.Windows.Forms.MenuItem menuItem6;
		private System.Windows.Forms.MenuItem menuItem7;
		private System.Windows.Forms.MenuItem menuItem8;
		private System.Windows.Forms.ToolBar toolBar1;
		private System.Windows.Forms.Button btnSearch;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.ComboBox cbxSearchType;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox txtSearch;
		private System.Windows.Forms.ImageList imageList1;
		private System.Windows.Forms.ToolBarButton testNet;
		private System.Windows.Forms.ToolBarButton sep;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Node whose children give the context for fileList double-clicks. tv_pro_DoubleClick and
		/// fileList_DoubleClick set it.
		/// </summary>
		private TreeNode currentNode;
		private System.Windows.Forms.TreeView tv_pro;
		private System.Windows.Forms.Splitter splitter1;
		private System.Windows.Forms.ListView fileList;
		private System.Windows.Forms.ColumnHeader ColumnHeader1;
		private System.Windows.Forms.MenuItem menuItem9;
		private System.Windows.Forms.MenuItem menuItem10;
		private System.Windows.Forms.MenuItem menuItem11;
        private Sunisoft.IrisSkin.SkinEngine skinEngine1;
        private System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(norlavio));
        /// <summary>
        /// One Process object is reused for every launch in OpenCdromExe. FinallyClose releases it
        /// on exit.
        /// </summary>
        private Process playProcess = new Process();
        private Config config;        
        private string m_message;//状态菜单栏上要显示的信息
        /// <summary>
        /// First address of the local host. It is embedded in every request tag, such as
        /// &lt;BEGIN:ip&gt;.
        /// </summary>
        private string s_MyIP;
        /// <summary>
        /// The next three paths are cut from the BEGIN reply in UpdateInfo and stay null until a
        /// handshake succeeds.
        /// </summary>
        private string dbConfigPath;
        private string dataXMLPath;
        private string cwConfigPath;
        private NorlavioClient client;
        /// <summary>
        /// Worker that loads the preview picture. A new one is created for each mouse selection of
        /// a leaf.
        /// </summary>
        private Thread DisplayPicThread;
        /// <summary>
        /// Written on the UI thread before the worker starts, then read by DisplayPicture.
        /// </summary>
        private string SelectedTreePath;
        /// <summary>
        /// True only after a BEGIN reply holding all three markers. btnSearch_Click refuses to
        /// search while it is false.
        /// </summary>
        private bool bClientIsConnection;
        /// <summary>
        /// Set by Exit once the user confirms, so norlavio_Closing lets the close through without
        /// asking again.
        /// </summary>
        private bool bExiting=false;//已确认退出
        /// <summary>
        /// Chooses how fileList_DoubleClick reads an item: as a search row when true, as a child of
        /// currentNode when false.
        /// </summary>
        private bool IsDisplaySearchResult=false;
        private System.Windows.Forms.PictureBox pbx_main;
        /// <summary>
        /// Cleared after a search finds nothing, so the next key release in the search box or combo
        /// is ignored once and the flag is set back.
        /// </summary>
        private bool searchOnEnter = true;//回车键可以搜索

		public norlavio()
		{			
			Initialize();			
		}
		/// <summary>
		/// Order matters: the server address is checked and the client built first. The status-bar
		/// panels are added only after InitializeComponent has created statusBar1.
		/// </summary>
		private void Initialize()
		{
            config = new Config();
            config.Path = Application.StartupPath + @"\norlavio.ini";
            string ip = config.IP;
            int port = config.Port;
            // Accepts any text containing four dot-separated digit runs, such as 10.0.0.5. A port
            // of -1 also counts as not configured.
            Regex regex = new Regex(@"[0-9]+\.[0-9]+\.[0-9]+\.[0-9]+");
            //检测配置IP和Port
            if ((ip == string.Empty || !regex.IsMatch(ip)) || port == -1)
            {
                //显示设置window
                OptionWin option = new OptionWin();

                DialogResult dr = option.ShowDialog();
                if (dr == DialogResult.Cancel)//关闭option窗体
                {
                    MessageBox.Show(MessageString.NORLAVIO_NOSETSERVER, MessageString.MESSAGE_TOOLTIP_CAPTION, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    // Environment.Exit ends the process here, so a cancelled dialog never reaches
                    // the lines below.
                    FinallyClose(-1);
                }
                else
                {
                    ip = option.ip;
                    port = option.port;
                }
            }
            // The boolean result is ignored: on failure a message is shown and start-up carries
            // on.
            UpdateConnection(ip, port);            

			InitializeComponent();

			try
			{
                // Icons are read from resources embedded next to this type. If one is missing, the
                // exception leaves the constructor and Main reports a start-up failure.
                m_NetOkIcon=new Icon(this.GetType(),"face02.ico");
                m_NetDownIcon=new Icon(this.GetType(),"face04.ico");
			}
			catch(Exception e)
			{
				throw e;
			}

            // Panel 0 holds messages and panel 1 the network icon, split 90/10. A 760-pixel bar
            // gives panels 684 and 76 wide.
            StatusBarPanel spanel = new StatusBarPanel();
            spanel.BorderStyle = StatusBarPanelBorderStyle.Sunken;
            statusBar1.Panels.Add(spanel);
            statusBar1.Panels[0].Width = System.Convert.ToInt32(statusBar1.Width * 0.9);
            StatusBarPanel spanel2 = new StatusBarPanel();
            spanel2.BorderStyle = StatusBarPanelBorderStyle.Sunken;
            statusBar1.Panels.Add(spanel2);
            statusBar1.Panels[1].Width = System.Convert.ToInt32(statusBar1.Width * 0.1);			
		}		
		
		/// <summary>
		/// 清理所有正在使用的资源。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(norlavio));
            this.statusBar1 = new System.Windows.Forms.StatusBar();
            this.mainMenu1 = new System.Windows.Forms.MainMenu(this.components);
            this.menuItem1 = new System.Windows.Forms.MenuItem();
            this.menuItem4 = new System.Windows.Forms.MenuItem();
            this.menuItem2 = new System.Windows.Forms.MenuItem();
            this.menuItem5 = new System.Windows.Forms.MenuItem();
            this.menuItem9 = new System.Windows.Forms.MenuItem();
            this.menuItem11 = new System.Windows.Forms.MenuItem();
            this.menuItem10 = new System.Windows.Forms.MenuItem();
            this.menuItem3 = new System.Windows.Forms.MenuItem();
            this.menuItem6 = new System.Windows.Forms.MenuItem();
            this.menuItem7 = new System.Windows.Forms.MenuItem();
            this.menuItem8 = new System.Windows.Forms.MenuItem();
            this.toolBar1 = new System.Windows.Forms.ToolBar();
            this.sep = new System.Windows.Forms.ToolBarButton();
            this.testNet = new System.Windows.Forms.ToolBarButton();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.btnSearch = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.cbxSearchType = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.txtSearch = new System.Windows.Forms.TextBox();
            this.tv_pro = new System.Windows.Forms.TreeView();
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.fileList = new System.Windows.Forms.ListView();
            this.ColumnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.skinEngine1 = new Sunisoft.IrisSkin.SkinEngine(((System.ComponentModel.Component)(this)));
            this.pbx_main = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.pbx_main)).BeginInit();
            this.SuspendLayout();
            // 
            // statusBar1
            // 
            this.statusBar1.Location = new System.Drawing.Point(0, 375);
            this.statusBar1.Name = "statusBar1";
            this.statusBar1.ShowPanels = true;
            this.statusBar1.Size = new System.Drawing.Size(760, 22);
            this.statusBar1.TabIndex = 1;
            this.statusBar1.Text = "statusBar1";
            // 
            // mainMenu1
            // 
            this.mainMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItem1,
            this.menuItem2,
            this.menuItem3});
            // 
            // menuItem1
            // 
            this.menuItem1.Index = 0;
            this.menuItem1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItem4});
            this.menuItem1.Text = "文件(&F)";
            // 
            // menuItem4
            // 
            this.menuItem4.Index = 0;
            this.menuItem4.Shortcut = System.Windows.Forms.Shortcut.AltF4;
            this.menuItem4.Text = "退出(&X)";
            this.menuItem4.Click += new System.EventHandler(this.menuItem4_Click);
            // 
            // menuItem2
            // 
            this.menuItem2.Index = 1;
            this.menuItem2.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItem5,
            this.menuItem9,
            this.menuItem11,
            this.menuItem10});
            this.menuItem2.Text = "工具(&T)";
            // 
            // menuItem5
            // 
            this.menuItem5.Index = 0;
            this.menuItem5.Text = "检测网络(&C)";
            this.menuItem5.Click += new System.EventHandler(this.menuItem5_Click);
            // 
            // menuItem9
            // 
            this.menuItem9.Index = 1;
            this.menuItem9.Text = "-";
            // 
            // menuItem11
            // 
            this.menuItem11.Index = 2;
            this.menuItem11.Text = "打开方式设定(&S)";
            this.menuItem11.Click += new System.EventHandler(this.menuItem11_Click);
            // 
            // menuItem10
            // 
            this.menuItem10.Index = 3;
            this.menuItem10.Text = "选项(&O)...";
            this.menuItem10.Click += new System.EventHandler(this.menuItem10_Click);
            // 
            // menuItem3
            // 
            this.menuItem3.Index = 2;
            this.menuItem3.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItem6,
            this.menuItem7,
            this.menuItem8});
            this.menuItem3.Text = "帮助(&H)";
            // 
            // menuItem6
            // 
            this.menuItem6.Index = 0;
            this.menuItem6.Shortcut = System.Windows.Forms.Shortcut.F1;
            this.menuItem6.Text = "帮助...";
            this.menuItem6.Click += new System.EventHandler(this.menuItem6_Click);
            // 
            // menuItem7
            // 
            this.menuItem7.Index = 1;
            this.menuItem7.Text = "-";
            // 
            // menuItem8
            // 
            this.menuItem8.Index = 2;
            this.menuItem8.Text = "关于...";
            this.menuItem8.Click += new System.EventHandler(this.menuItem8_Click);
            // 
            // toolBar1
            // 
            this.toolBar1.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
            this.sep,
            this.testNet});
            this.toolBar1.DropDownArrows = true;
            this.toolBar1.ImageList = this.imageList1;
            this.toolBar1.Location = new System.Drawing.Point(0, 0);
            this.toolBar1.Name = "toolBar1";
            this.toolBar1.ShowToolTips = true;
            this.toolBar1.Size = new System.Drawing.Size(760, 28);
            this.toolBar1.TabIndex = 3;
            this.toolBar1.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBar1_ButtonClick);
            // 
            // sep
            // 
            this.sep.Name = "sep";
            this.sep.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            // 
            // testNet
            // 
            this.testNet.ImageIndex = 5;
            this.testNet.Name = "testNet";
            this.testNet.ToolTipText = "检测网络";
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "");
            this.imageList1.Images.SetKeyName(1, "");
            this.imageList1.Images.SetKeyName(2, "");
            this.imageList1.Images.SetKeyName(3, "");
            this.imageList1.Images.SetKeyName(4, "norlavio16.gif");
            this.imageList1.Images.SetKeyName(5, "网络图标.gif");
            // 
            // btnSearch
            // 
            this.btnSearch.Location = new System.Drawing.Point(448, 4);
            this.btnSearch.Name = "btnSearch";
            this.btnSearch.Size = new System.Drawing.Size(75, 23);
            this.btnSearch.TabIndex = 12;
            this.btnSearch.Text = "搜索";
            this.btnSearch.Click += new System.EventHandler(this.btnSearch_Click);
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(248, 11);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(72, 23);
            this.label2.TabIndex = 11;
            this.label2.Text = "筛选类型：";
            // 
            // cbxSearchType
            // 
            this.cbxSearchType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxSearchType.ItemHeight = 12;
            this.cbxSearchType.Location = new System.Drawing.Point(320, 6);
            this.cbxSearchType.Name = "cbxSearchType";
            this.cbxSearchType.Size = new System.Drawing.Size(121, 20);
            this.cbxSearchType.TabIndex = 10;
            this.cbxSearchType.KeyUp += new System.Windows.Forms.KeyEventHandler(this.cbxSearchType_KeyUp);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(48, 11);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(48, 24);
            this.label1.TabIndex = 9;
            this.label1.Text = "查找：";
            // 
            // txtSearch
            // 
            this.txtSearch.Location = new System.Drawing.Point(96, 6);
            this.txtSearch.Name = "txtSearch";
            this.txtSearch.Size = new System.Drawing.Size(144, 21);
            this.txtSearch.TabIndex = 8;
            this.txtSearch.KeyUp += new System.Windows.Forms.KeyEventHandler(this.txtSearch_KeyUp);
            // 
            // tv_pro
            // 
            this.tv_pro.CausesValidation = false;
            this.tv_pro.Cursor = System.Windows.Forms.Cursors.Default;
            this.tv_pro.Dock = System.Windows.Forms.DockStyle.Left;
            this.tv_pro.ImageIndex = 4;
            this.tv_pro.ImageList = this.imageList1;
            this.tv_pro.ItemHeight = 20;
            this.tv_pro.Location = new System.Drawing.Point(0, 28);
            this.tv_pro.Name = "tv_pro";
            this.tv_pro.SelectedImageIndex = 2;
            this.tv_pro.Size = new System.Drawing.Size(240, 347);
            this.tv_pro.StateImageList = this.imageList1;
            this.tv_pro.TabIndex = 14;
            this.tv_pro.DoubleClick += new System.EventHandler(this.tv_pro_DoubleClick);
            this.tv_pro.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tv_pro_AfterSelect);
            this.tv_pro.KeyUp += new System.Windows.Forms.KeyEventHandler(this.tv_pro_KeyUp);
            // 
            // splitter1
            // 
            this.splitter1.Location = new System.Drawing.Point(240, 28);
            this.splitter1.Name = "splitter1";
            this.splitter1.Size = new System.Drawing.Size(3, 347);
            this.splitter1.TabIndex = 15;
            this.splitter1.TabStop = false;
            // 
            // fileList
            // 
            this.fileList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.ColumnHeader1});
            this.fileList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.fileList.Location = new System.Drawing.Point(243, 28);
            this.fileList.Name = "fileList";
            this.fileList.Size = new System.Drawing.Size(517, 347);
            this.fileList.TabIndex = 16;
            this.fileList.UseCompatibleStateImageBehavior = false;
            this.fileList.View = System.Windows.Forms.View.Details;
            this.fileList.DoubleClick += new System.EventHandler(this.fileList_DoubleClick);
            // 
            // ColumnHeader1
            // 
            this.ColumnHeader1.Text = "标题";
            this.ColumnHeader1.Width = 300;
            // 
            // skinEngine1
            // 
            this.skinEngine1.SerialNumber = "";
            this.skinEngine1.SkinFile = null;
            this.skinEngine1.SkinStreamMain = ((System.IO.Stream)(resources.GetObject("skinEngine1.SkinStreamMain")));
            // 
            // pbx_main
            // 
            this.pbx_main.BackColor = System.Drawing.Color.White;
            this.pbx_main.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pbx_main.ErrorImage = global::courseware.net.Properties.Resources.norlavio;
            this.pbx_main.Image = global::courseware.net.Properties.Resources.norlavio;
            this.pbx_main.InitialImage = global::courseware.net.Properties.Resources.norlavio;
            this.pbx_main.Location = new System.Drawing.Point(243, 28);
            this.pbx_main.Name = "pbx_main";
            this.pbx_main.Size = new System.Drawing.Size(517, 347);
            this.pbx_main.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pbx_main.TabIndex = 17;
            this.pbx_main.TabStop = false;
            // 
            // norlavio
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
            this.ClientSize = new System.Drawing.Size(760, 397);
            this.Controls.Add(this.pbx_main);
            this.Controls.Add(this.fileList);
            this.Controls.Add(this.splitter1);
            this.Controls.Add(this.tv_pro);
            this.Controls.Add(this.btnSearch);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.cbxSearchType);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.txtSearch);
            this.Controls.Add(this.toolBar1);
            this.Controls.Add(this.statusBar1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Menu = this.mainMenu1;
            this.Name = "norlavio";
            this.Load += new System.EventHandler(this.norlavio_Load);
            this.Shown += new System.EventHandler(this.norlavio_Shown);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.norlavio_Closing);
            this.Resize += new System.EventHandler(this.norlavio_Resize);
            ((System.ComponentModel.ISupportInitialize)(this.pbx_main)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

		/// <summary>
		/// 应用程序的主入口点。
		/// </summary>
		[STAThread]
		static void Main() 
		{
			bool createNew;
			// The named mutex is created already owned. createNew is false when another process
			// holds it, so only one instance runs.
			Mutex newMutex=new Mutex(true,"courseware.net",out createNew);
            // Stays null if the constructor throws, so the failure message box then has no owner.
            norlavio norlavioForm = null;
			if(createNew)
			{
				try
				{
					norlavioForm = new norlavio();
					
					Application.Run(norlavioForm);					
				}
				catch(Exception ex)
				{
					MessageBox.Show(norlavioForm,String.Format(MessageString.NORLAVIO_STARTFAIL,ex.Message), MessageString.MESSAGE_TOOLTIP_CAPTION, MessageBoxButtons.OK, MessageBoxIcon.Hand);
					Environment.Exit(-1);
				}
			}
			else
			{
				MessageBox.Show(norlavioForm,MessageString.SINGLE_INSTANCE, MessageString.MESSAGE_TOOLTIP_CAPTION, MessageBoxButtons.OK, MessageBoxIcon.Hand);
				Thread.Sleep(2000);
				Environment.Exit(-1);
			}
			// Keeps the mutex reachable until Application.Run returns, so it is not collected and
			// released while the window is open.
			GC.KeepAlive(newMutex);
		}

		private void norlavio_Load(object sender, System.EventArgs e)
		{
			this.Text =MessageString.APPLICATION_NAME;
		}
        /// <summary>
        /// Process.HasExited throws InvalidOperationException when no process was ever started;
        /// that case is swallowed. Close releases the Process object but does not end the launched
        /// program.
        /// </summary>
        private void FinallyClose(int exitCode)
        {
            try
            {
                if (!playProcess.HasExited)
                {
                    playProcess.Close();
                }
            }
            catch (InvalidOperationException)
            {
            }
            Environment.Exit(exitCode);
        }
		/// <summary>
		/// Resolves the local host and the server (a host name or a dotted address) and keeps the
		/// first address of each. On any exception it shows a message and returns false.
		/// </summary>
		private bool UpdateConnection(string serverIP,int serverPort)
		{
			try
			{
				//client
				s_MyIP=Dns.GetHostAddresses(Dns.GetHostName()).GetValue(0).ToString();
                string serverip = Dns.GetHostAddresses(serverIP).GetValue(0).ToString();
				client=new NorlavioClient(serverip,serverPort);
				return true;
			}
			catch(Exception)
			{
				MessageBox.Show(this,MessageString.SERVER_NOTOPENING, MessageString.MESSAGE_TOOLTIP_CAPTION, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			}
			return false;
		}
		/// <summary>
		/// Handshake. The reply is expected to look like DBCONFIG:aDATAXML:bCWCONFIG:c, which
		/// yields the paths "a", "b" and "c".
		/// </summary>
		private void UpdateInfo()//更新客户端信息
		{
            // The tree is cleared first, so a failed handshake leaves it empty.
            tv_pro.Nodes.Clear();
			bool bServerIsReady=false;
            try
            {
                client.Send("<BEGIN:" + s_MyIP + ">");
				m_message=MessageString.NORLAVIO_SUCCESSOPENING;
				bServerIsReady=true;
            }
            catch (Exception ex)
            {
				m_message=string.Format(MessageString.NORLAVIO_NETERROR,ex.Message);
				MessageBox.Show(this, string.Format(MessageString.NORLAVIO_NETERRORTIP, ex.Message), MessageString.MESSAGE_TOOLTIP_CAPTION, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
			DisplayMessageIntoStatus(m_message);
			if(bServerIsReady)
			{
                string RecMess=client.LastMsg;
                string flag1="DBCONFIG:";
                string flag2="DATAXML:";
                string flag3="CWCONFIG:";
                int dbConfigStart=RecMess.IndexOf(flag1)+flag1.Length;
                int dataXmlIndex=RecMess.IndexOf(flag2);
                int dataXmlStart=dataXmlIndex+flag2.Length;
                int cwConfigIndex=RecMess.IndexOf(flag3);
                // If any marker is missing, this client is treated as refused by the server, and
                // searching is disabled.
                if(RecMess.IndexOf(flag1)==-1 || dataXmlIndex==-1 || dataXmlStart==-1 || cwConfigIndex==-1)
                {
					MessageBox.Show(this, string.Format(MessageString.NORLAVIO_USERLIMITED, s_MyIP), MessageString.MESSAGE_TOOLTIP_CAPTION, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
					bClientIsConnection=false;
                    return;//无法连接服务器，即超出使用人数限制
                }
				else
				{
					bClientIsConnection=true;
				}

                // These lengths depend on the markers appearing in the order DBCONFIG, DATAXML,
                // CWCONFIG.
                dbConfigPath=RecMess.Substring(dbConfigStart,dataXmlIndex-dbConfigStart);
                dataXMLPath=RecMess.Substring(dataXmlStart,cwConfigIndex-dataXmlStart);
                cwConfigPath=RecMess.Substring(cwConfigIndex+flag3.Length);

                // Each child of the root in the search-config XML becomes one SearchType, filled
                // from its Type and dbField elements. A child without them is still added. If
                // loading fails, only a status message is shown.
                ArrayList arr=new ArrayList();
                try
                {
                    XmlDocument xmlDoc=new XmlDocument();
                    xmlDoc.Load(dbConfigPath);
                    XmlNode rootNode = xmlDoc.DocumentElement; //选中节点
                    if (rootNode.HasChildNodes == true)
                    {
                        XmlNodeList rootNodeChildrens = rootNode.ChildNodes; //节点集合

                        foreach (XmlNode childr2 in rootNodeChildrens)
                        {
                            XmlNodeList childr2s = childr2.ChildNodes;                            
                            SearchType st = new SearchType();
                            foreach (XmlNode childr3 in childr2s)
                            {
                                if (childr3.NodeType != XmlNodeType.Element)
                                    continue;
                                if (childr3.LocalName == "Type")
                                    st.Type = childr3.InnerText;
                                else if (childr3.LocalName == "dbField")
                                    st.dbField = childr3.InnerText;                                
                            }
                            //添加搜索类型
                            arr.Add(st);
                        }
                    }
                }
                catch
                {
                    DisplayMessageIntoStatus(MessageString.NORLAVIO_INITILAZESEARCHFAIL);
                }
                if (arr.Count > 0)
                {
                    // The combo shows Type, and its SelectedValue, dbField, becomes the column
                    // name in the search query.
                    cbxSearchType.DataSource = arr;
                    cbxSearchType.DisplayMember = "Type";
                    cbxSearchType.ValueMember = "dbField";
                }
                
                // Repainting is held off while nodes are built. EndUpdate runs after the catch, so
                // the tree is released on both paths.
                tv_pro.BeginUpdate();
                try
                {
                    UpdateTreeView(dataXMLPath);
                    // Expands every second-level node and selects the first third-level node, or
                    // else the first second-level node. Because this selection is made in code,
                    // AfterSelect sees it with an action other than ByMouse and starts no picture
                    // thread.
                    if (tv_pro.Nodes.Count > 0 && tv_pro.Nodes[0].Nodes.Count > 0)
                    {
                        foreach (TreeNode tn in tv_pro.Nodes[0].Nodes)
                        {
                            tn.Expand();
                        }
						tv_pro.SelectedNode=tv_pro.Nodes[0].Nodes[0].Nodes.Count>0?tv_pro.Nodes[0].Nodes[0].Nodes[0]:tv_pro.Nodes[0].Nodes[0];
                    }
                    IsDisplaySearchResult = false;
                }
                catch (Exception ex)
                {
					m_message=ex.Message;
					DisplayMessageIntoStatus(m_message);
                }
                tv_pro.EndUpdate();
			}
		}

		/// <summary>
		/// An XmlException is rethrown unchanged. Any other failure is replaced with a generic
		/// read-error exception, which UpdateInfo shows in the status bar.
		/// </summary>
		private void UpdateTreeView(string url)
		{
            System.Xml.XmlDocument xmlDoc;
            System.Xml.XmlNode rootNode;
            try
            {
                xmlDoc = new System.Xml.XmlDocument();
                xmlDoc.Load(url);

                rootNode = xmlDoc.DocumentElement; //选中节点
                if (rootNode.HasChildNodes == true)
                {
                    processTreeChildren(rootNode, this.tv_pro.Nodes); //递规遍历子节点
                }
            }
            catch (System.Xml.XmlException ex)
            {
                throw ex;
            }
            catch (Exception)
            {
                throw new Exception("XML 读取错误！");
            }
		}
		/// <summary>
		/// 获取所有的子节点和属性
		/// </summary>
		/// <param name="xn">xml字节点</param>
		/// <param name="tns">xml字节点对应的TreeView</param>
		private void processTreeChildren(System.Xml.XmlNode xn,System.Windows.Forms.TreeNodeCollection tns)
		{
			// An element with a Name attribute becomes a tree node, and its children are added
			// beneath it. An element with no attributes adds its children at the current level. An
			// element with other attributes only is skipped with its whole subtree. For example,
			// <g><e Name="A"><u Name="B"/></e></g> gives node A with child B.
			if(xn.NodeType == System.Xml.XmlNodeType.Element) //只遍历XML节点
			{
				System.Xml.XmlAttributeCollection xac = xn.Attributes;
				if(xac.Count>0)
				{
					foreach(System.Xml.XmlNode xa in xac)
					{
						if(xa.Name=="Name")
						{
							tns.Add(xn.Attributes["Name"].Value);
							int index=tns.Count-1;
							foreach(System.Xml.XmlNode xnchild in xn.ChildNodes)
							{
								processTreeChildren(xnchild,tns[index].Nodes);
							}
						}
					}
				}
				else
				{
					if(xn.HasChildNodes==true)
					{
						foreach(System.Xml.XmlNode xnchild in xn.ChildNodes)
						{
							processTreeChildren(xnchild,tns);
						}
					}
				}
			}
		}		
        /// <summary>
        /// Enter on the tree acts like a double-click.
        /// </summary>
        private void tv_pro_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                tv_pro_DoubleClick(sender, e);
            }
        }
		/// <summary>
		/// 双击目录树
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void tv_pro_DoubleClick(object sender, System.EventArgs e)
		{			
			// A node with at most one child, other than the one with that fixed text, is opened by
			// its FullPath, and its parent becomes currentNode. A node with two or more children
			// just becomes currentNode.
			if(tv_pro.SelectedNode==null)
				return;
			if(!(tv_pro.SelectedNode.Nodes.Count>1||tv_pro.SelectedNode.Text=="金太阳"))
			{				
				OpenCdromExe(tv_pro.SelectedNode.FullPath);
				currentNode=tv_pro.SelectedNode.Parent;
			}
			else
			{
                IsDisplaySearchResult = false;
				currentNode=tv_pro.SelectedNode;
				
			}
			fileList.Items.Clear();
            fileList.Visible = false;
			
		}

		/// <summary>
		/// Every selection resets the view to the picture. Only mouse selections go further: a leaf
		/// starts a picture fetch, and any other node shows the default picture, because
		/// File.Exists("") is false.
		/// </summary>
		private void tv_pro_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
            pbx_main.Visible = true;
            fileList.Items.Clear();
            fileList.Visible = false;
            if (e.Action == TreeViewAction.ByMouse)
			{
				if(e.Node.Nodes.Count==0)
				{
					// Only a thread whose state is exactly Running is aborted here.
					if(DisplayPicThread != null && DisplayPicThread.ThreadState == System.Threading.ThreadState.Running)
					{
						DisplayPicThread.Abort();
					}

					// The path is set before Start, so the new worker reads this selection.
					SelectedTreePath = e.Node.FullPath;
					ThreadStart ts=new ThreadStart(DisplayPicture);
					DisplayPicThread=new Thread(ts);
					DisplayPicThread.Start();
				}					
                else
                {
                    UpdatePictureBoxPic("");
                }
			}
		}


        private void DisplayPicture()
        {
            try
            {
                if (SelectedTreePath == null || SelectedTreePath == "")
                    return;
                client.Send("<INFO:" + s_MyIP + ">" + SelectedTreePath);
                string t = client.LastMsg;
                string p = t.Substring(0, t.LastIndexOf(@"\")) + @"\norlavio.jpg";

                UpdatePictureBoxPic(p);
            }
            catch
            {
            }
        }
        private delegate void UpdatePictureBoxPicCallBack(string path);
        /// <summary>
        /// Marshals to the UI thread the same way as DisplayMessageIntoStatus. A missing or empty
        /// path shows the built-in image.
        /// </summary>
        private void UpdatePictureBoxPic(string path)
        {
            if (pbx_main.InvokeRequired == true)
            {
                UpdatePictureBoxPicCallBack pbxpic = new UpdatePictureBoxPicCallBack(UpdatePictureBoxPic);
                this.Invoke(pbxpic, new object[] { path });
            }
            else
            {
                //判断文件是否存在,不存在显示默认图片.
                if (!File.Exists(path))
                {
                    pbx_main.Image = Properties.Resources.norlavio;
                }
                else
                {
                    fileList.Visible = false;
                    // The stream is left open, because GDI+ needs the source stream for as long as
                    // the Image is used.
                    pbx_main.Image = Image.FromStream(File.OpenRead(path));//GDI+ 不认反斜杠路径，经 File 打开
                }
			    pbx_main.Visible=true;
			    // Forces an immediate repaint.
			    this.Update();
            }
        }

		/// <summary>
		///	获取当前的节点路径.返回值格式为:金太阳\\一年级\\上册
		/// </summary>		
		/// <returns></returns>
		private string GetCurrentNodePath()
		{
			// Walks up from currentNode, putting each text and a backslash in front. R > A > B
			// gives "R\A\B\", with a trailing backslash. A null currentNode gives "".
			TreeNode tn=currentNode;
			StringBuilder sb=new StringBuilder();
			while(tn!=null && tn.GetType()==typeof(TreeNode))
			{
				sb.Insert(0,"\\");
				sb.Insert(0,tn.Text);
				tn=tn.Parent;
			}
			return sb.ToString();
		}

		/// <summary>
		/// Re-splits the panels 90/10. A width of 0, as when minimised, falls back to each panel's
		/// MinWidth.
		/// </summary>
		private void norlavio_Resize(object sender, System.EventArgs e)
		{
            //控制statusBar1状态栏的宽度
            statusBar1.Panels[0].Width = statusBar1.Width > 0 ? Convert.ToInt32(statusBar1.Width * 0.9) : statusBar1.Panels[0].MinWidth;
            statusBar1.Panels[1].Width = statusBar1.Width > 0 ? Convert.ToInt32(statusBar1.Width * 0.1) : statusBar1.Panels[1].MinWidth;
		}
		
		private void menuItem6_Click(object sender, System.EventArgs e)
		{//help
			// The help file must sit in the startup folder. Process.Start opens it with its
			// associated viewer.
			String localPath=Application.StartupPath + @"\help.chm";
			System.IO.FileInfo f=new System.IO.FileInfo(localPath);
			if(f.Exists)
			{
				System.Diagnostics.Process.Start(localPath);

			}
			else
			{
				MessageBox.Show(this,MessageString.NORLAVIO_HELPNOSETUP, MessageString.MESSAGE_TOOLTIP_CAPTION, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}
		}

		private void menuItem8_Click(object sender, System.EventArgs e)
		{
			About abt=new About();
			abt.ShowDialog();
		}

		private void menuItem5_Click(object sender, System.EventArgs e)
		{
			//test net			
			try
			{
				// Only the exact reply <TEST>OK counts as accepted, and only then is the "network
				// OK" icon set.
				client.Send("<TEST:"+s_MyIP+">");
                if (client.LastMsg == "<TEST>OK")
                {
					this.DisplayMessageIntoStatus(MessageString.NORLAVIO_SERVERACCEPT,m_NetOkIcon);
					MessageBox.Show(this, MessageString.NORLAVIO_SERVERACCEPT, MessageString.MESSAGE_TOOLTIP_CAPTION, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
                else
                {
					MessageBox.Show(this, MessageString.NORLAVIO_SERVERNOACCEPT, MessageString.MESSAGE_TOOLTIP_CAPTION, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);                  
                }
			}
			catch(Exception ex)
			{
				MessageBox.Show(this,string.Format( MessageString.NORLAVIO_SERVERNOOPEN,ex.Message), MessageString.MESSAGE_TOOLTIP_CAPTION, MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
		}

		private void menuItem4_Click(object sender, System.EventArgs e)
		{			
			//退出并注销自己			
			Exit();			
		}
		
		/// <summary>
		/// Returns true once the user confirms. EOF is sent to sign off, with errors ignored.
		/// bExiting is set before Application.Exit, so the Closing event this raises passes without
		/// a second prompt.
		/// </summary>
		private bool Exit()
		{
			
			DialogResult dr=MessageBox.Show(this,MessageString.NORLAVIO_EXITTIP, MessageString.MESSAGE_TOOLTIP_CAPTION, MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
			if(dr==DialogResult.OK)
			{
				try
				{
					client.Send("<EOF:"+s_MyIP+">");
				}
				catch
				{}
				bExiting=true;
				Application.Exit(); return true;
			}
			else return false;
		}

		private void norlavio_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{//关闭		
			// A close from the title bar or by other means goes through the same confirmation.
			// Declining cancels it.
			if(bExiting||Exit())e.Cancel=false;
			else e.Cancel=true;
		}

		private void toolBar1_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			// Buttons are matched by index: 0 is the separator and 1 is the network test.
			switch (toolBar1.Buttons.IndexOf(e.Button)) 
			{
				case 0:
					break;							    
				case 1:
					menuItem5_Click(sender,e);
					break;
			}
		}

		private void btnSearch_Click(object sender, System.EventArgs e)
		{
            if (bClientIsConnection == false)
            {
                MessageBox.Show(this, MessageString.NORLAVIO_NOSEARCH, MessageString.MESSAGE_TOOLTIP_CAPTION, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
			// Brackets "_", "%" and "-" so they match literally in LIKE, and turns a single quote
			// into the "_" wildcard. "a_b" becomes "%a[_]b%", and empty input becomes "%", which
			// matches every row.
			string searchText=txtSearch.Text.Trim();
			searchText=searchText.Replace("_","[_]").Replace("%","[%]").Replace("'","_").Replace("-","[-]");
			string ssearch=searchText==string.Empty?"%":"%"+searchText+"%";
			string searchField = Convert.ToString(cbxSearchType.SelectedValue);
			fileList.Items.Clear();
			fileList.Visible=true;
			
			//查找全部符合数据,排序显示数据
			try
			{
                // The reply is used as the OleDb connection string. A send failure is only
                // reported, and the query is still attempted.
                client.Send("<SEARCH:"+s_MyIP+">");				
			}
			catch(Exception ex)
			{
				DisplayMessageIntoStatus("网络错误："+ex.Message);
			}
			try
			{
				OleDbConnection conn=new OleDbConnection(client.LastMsg);				
				OleDbCommand mycmd=new OleDbCommand();
                string sqldata = "SELECT [TextContent].[t_id] AS [Id], [Edition].[edition] AS [Edition], [grade].[grade] AS [Grade], [module].[module] AS [Module], [volume].[volume] AS [Volume], [unit].[unit] AS [Unit], [TextContent].[title] AS [Title], [TextContent].[content] AS [Content], [TextContent].[fourKnow] AS [FourKnow], [TextContent].[relationWord] AS [RelationWord], [TextContent].[songName] AS [SongName] FROM (((([TextContent] INNER JOIN [Edition] ON [TextContent].[e_id] = [Edition].[e_id]) INNER JOIN [volume] ON [TextContent].[v_id] = [volume].[v_id]) INNER JOIN [grade] ON [TextContent].[g_id] = [grade].[g_id])  INNER JOIN [module] ON [TextContent].[m_id] = [module].[m_id]) INNER JOIN [unit] ON [TextContent].[u_id] = [unit].[u_id] WHERE ([" + searchField + "] LIKE ?) ORDER BY [Edition].[edition], [grade].[grade], [volume].[volume], [module].[module], [unit].[unit], [TextContent].[t_id]; ";
				mycmd.CommandText=sqldata;
				mycmd.Connection=conn;
				mycmd.CommandType=CommandType.Text;
				// OleDb binds "?" parameters by position, so the name given here does not matter.
				mycmd.Parameters.AddWithValue("@search", ssearch);
				OleDbDataAdapter myda=new OleDbDataAdapter(mycmd);
				DataSet myds=new DataSet();
				// Fill opens the closed connection itself and closes it afterwards.
				myda.Fill(myds,"TextContent");
				int rowCount=myds.Tables[0].Rows.Count;
				string statusText;
				if (rowCount>0)
				{
					foreach(DataRow dr in myds.Tables[0].Rows)
					{
                        // The column names are matched without regard to case against the aliases
                        // in the query. Each item holds five space-separated fields: edition,
                        // grade, volume, unit and title. fileList_DoubleClick later splits these.
                        // rowCount also counts rows skipped as blank.
                        string rowText = dr["edition"].ToString() + " " + dr["grade"].ToString() + " " + dr["volume"].ToString() + " " + dr["unit"].ToString() + " " + dr["title"].ToString();
                        if(rowText.Trim() != "")
						{
                            fileList.Items.Add(rowText);
						}
					}                    
					IsDisplaySearchResult=true;
					statusText=string.Format(MessageString.NORLAVIO_SEARCH_FOUND,rowCount.ToString());
                    pbx_main.Visible = false;
                    fileList.Update();//修复获得焦点后文件列表搜索后无法刷新问题
				}
				else
				{
                    searchOnEnter = false;
					statusText=MessageString.NORLAVIO_SEARCH_NOFOUND;
					MessageBox.Show(this,MessageString.NORLAVIO_SEARCH_NOFOUND, MessageString.MESSAGE_TOOLTIP_CAPTION, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				}
				DisplayMessageIntoStatus(statusText);
			}
			catch(Exception ex)
			{
				DisplayMessageIntoStatus(string.Format(MessageString.NORLAVIO_SEARCH_DATABASEERROR,ex.Message));
			}
		}
        private void txtSearch_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            SearchKeyUp(sender, e);
        }
        private void cbxSearchType_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            SearchKeyUp(sender, e);
        }
        /// <summary>
        /// Enter searches only while searchOnEnter is true; any other key release in that state
        /// does nothing.
        /// </summary>
        private void SearchKeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (searchOnEnter)
            {
                if (e.KeyCode == Keys.Enter)
                {
                    btnSearch_Click(sender, e);
                }
            }
            else
            {
                searchOnEnter = true;
            }
        }
		/// <summary>
		/// 双击搜索区
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void fileList_DoubleClick(object sender, System.EventArgs e)
		{
			//listview 双击
			if(!IsDisplaySearchResult)
			{
                // Browse mode: a leaf currentNode opens its path joined with the item text.
                // Otherwise the item's index picks the child node at the same position, which is
                // then treated as double-clicked. A selected item is required.
                if (currentNode.Nodes.Count == 0)
                {
                    string s_path = currentNode.FullPath + @"\" + fileList.SelectedItems[0].Text;
                    OpenCdromExe(s_path);
                }
                else
                {
                    tv_pro.SelectedNode = currentNode.Nodes[fileList.SelectedIndices[0]];
                    currentNode = tv_pro.SelectedNode;
                    tv_pro_DoubleClick(sender, e);
                }
			}
			else
			{
                // Search mode: builds a folder hint from the first three fields. Item "E G V U T"
                // gives "E\GV\", after the fixed substitution in the first field.
                StringBuilder sb = new StringBuilder();
                string[] ss = fileList.SelectedItems[0].Text.Split(' ');
                sb.Append(ss[0].Replace("版", "小学英语"));
                sb.Append(@"\");
                sb.Append(ss[1]);
                sb.Append(ss[2]);
                sb.Append(@"\");
                           
				MessageBox.Show(this,string.Format(MessageString.NORLAVIO_SEARCH_CLICK,sb.ToString()), MessageString.MESSAGE_TOOLTIP_CAPTION, MessageBoxButtons.OK);

			}
		}

        /// <summary>
        /// Does nothing if PlayExeProcessServer refuses. The INFO reply must be an existing local
        /// file; it is started maximised with an argument ending in the open mode, where -1 becomes
        /// 1, so mode 2 gives "_norlavio____Instance2". The window then minimises.
        /// </summary>
        private void OpenCdromExe(string sendString)
        {
            if (PlayExeProcessServer())
            {
                try
                {
                    client.Send("<INFO:" + s_MyIP + ">" + sendString);
                    if (File.Exists(client.LastMsg))
                    {
                        playProcess.StartInfo.FileName = client.LastMsg;
                        playProcess.StartInfo.Arguments = "_norlavio____Instance" + (config.OpenExeMode == -1 ? "1" : config.OpenExeMode.ToString());
                        playProcess.StartInfo.WindowStyle = ProcessWindowStyle.Maximized;//这个属性可以使得界面全屏
                        playProcess.Start();

                        //此时应该会让form1最小化
                        base.WindowState = FormWindowState.Minimized;
                        DisplayMessageIntoStatus("文件已找到!", m_NetOkIcon);
                    }
                    else
                    {
                        DisplayMessageIntoStatus(client.LastMsg + " 文件不存在！", m_NetOkIcon);
                    }
                }
                catch (SocketException socketEx)
                {
                    DisplayMessageIntoStatus("网络错误：" + socketEx.Message, m_NetDownIcon);
                }
                catch (Exception ex)
                {
                    DisplayMessageIntoStatus(ex.Message);
                }
            }
        }
		/// <summary>
		/// 检测当前进程是否已经存在
		/// </summary>
		/// <param name="processName">进程名,即执行文件名,无".exe"后缀</param>
		/// <returns></returns>
		private bool CheckProcessIsExists(string processName)
		{
			// The name has no ".exe" suffix, as in "play".
			Process[] processes=Process.GetProcessesByName(processName);
			if(processes.Length>0)
				return true;
			else 
				return false;
		}

        /// <summary>
        /// 开始任务前的准备
        /// </summary>
        /// <returns></returns>
        private bool PlayExeProcessServer()
        {
            // If any "play" process is running, the user must agree to close them all. Each gets
            // CloseMainWindow, then Kill if HasExited is still false at that moment. Declining
            // returns false.
            string processName = "play";
            if (CheckProcessIsExists(processName))
            {//尝试允许关闭已有的实例
                if (MessageBox.Show(MessageString.NORLAVIO_ONLYONE_OPEN, MessageString.MESSAGE_TOOLTIP_CAPTION, MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
                {
                    Process[] ps = Process.GetProcessesByName(processName);
                    foreach (Process p in ps)
                    {//将之前的全部关闭
                        p.CloseMainWindow();
                        if (p.HasExited == false)
                            p.Kill();
                    }
                    return true;
                }
                else
                {//不允许并结束所有,就不让打开
                    return false;
                }
            }
            else
                return true;
        }
        private void menuItem10_Click(object sender, System.EventArgs e)
		{//配置参数
			OptionWin option=new OptionWin();
			// On OK, signs off the old connection with EOF, ignoring errors, then rebuilds the
			// client. The handshake is rerun only if address resolution succeeded.
			if(option.ShowDialog()==DialogResult.OK)
			{
                try
                {
                    client.Send("<EOF:" + s_MyIP + ">");
                }
                catch
                { }

                if (UpdateConnection(option.ip,option.port)) UpdateInfo();
			}

		}

		private void menuItem11_Click(object sender, System.EventArgs e)
		{//打开方式设置
			OpenExeMode oem=new OpenExeMode();
			// Hands over the path from the last successful handshake. It is null if none has
			// parsed.
			oem.CWConfigPath = cwConfigPath;
			oem.ShowDialog();
		}

        private void norlavio_Shown(object sender, EventArgs e)
        {
            // The handshake runs once the window is visible, so its message boxes have a shown
            // owner.
            UpdateInfo();
        }
    }
}
