/*
 * Dialog for the server IP and port, loaded from and saved to norlavio.ini beside the executable.
 * On OK it checks both inputs; only when both are valid does it save them, copy them into the
 * public ip and port fields and close with OK.
 */
using System;
using System.Windows.Forms;
using System.Text.RegularExpressions;

namespace courseware.net
{
	/// <summary>
	/// 选项：设置服务器IP和端口，保存到 norlavio.ini
	/// </summary>
	public class OptionWin : System.Windows.Forms.Form
	{
		/// <summary>
		/// Hold the accepted values once OK has succeeded.
		/// </summary>
		public string ip;
		public int port;
		private Config config;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox txtIP;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox txtPort;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;

		public OptionWin()
		{
			InitializeComponent();
			config = new Config();
			config.Path = Application.StartupPath + @"\norlavio.ini";
			txtIP.Text = config.IP;
			// An unset or invalid port (-1) is shown as an empty box rather than as -1.
			txtPort.Text = config.Port == -1 ? string.Empty : config.Port.ToString();
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.txtIP = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.txtPort = new System.Windows.Forms.TextBox();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(24, 24);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(80, 16);
			this.label1.Text = "服务器IP：";
			// 
			// txtIP
			// 
			this.txtIP.Location = new System.Drawing.Point(112, 20);
			this.txtIP.Name = "txtIP";
			this.txtIP.Size = new System.Drawing.Size(150, 21);
			this.txtIP.TabIndex = 0;
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(24, 56);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(80, 16);
			this.label2.Text = "端口：";
			// 
			// txtPort
			// 
			this.txtPort.Location = new System.Drawing.Point(112, 52);
			this.txtPort.Name = "txtPort";
			this.txtPort.Size = new System.Drawing.Size(150, 21);
			this.txtPort.TabIndex = 1;
			// 
			// btnOK
			// 
			this.btnOK.Location = new System.Drawing.Point(64, 92);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(75, 23);
			this.btnOK.TabIndex = 2;
			this.btnOK.Text = "确定(&O)";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(160, 92);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 3;
			this.btnCancel.Text = "取消(&C)";
			// 
			// OptionWin
			// 
			this.AcceptButton = this.btnOK;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(296, 130);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.txtPort);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.txtIP);
			this.Controls.Add(this.label1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "OptionWin";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "选项";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		private void btnOK_Click(object sender, System.EventArgs e)
		{
			if (!Regex.IsMatch(txtIP.Text.Trim(), @"^[0-9]+\.[0-9]+\.[0-9]+\.[0-9]+$"))
			{
				MessageBox.Show(this, MessageString.OPTION_IPERROR, MessageString.MESSAGE_TOOLTIP_CAPTION, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return;
			}
			// The accepted range is 0 to 65535 inclusive; TryParse writes to port even when the
			// input is rejected.
			if (!int.TryParse(txtPort.Text.Trim(), out port) || port < 0 || port > 65535)
			{
				MessageBox.Show(this, MessageString.OPTION_PORTERROR, MessageString.MESSAGE_TOOLTIP_CAPTION, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return;
			}
			ip = txtIP.Text.Trim();
			config.IP = ip;
			config.Port = port;
			this.DialogResult = DialogResult.OK;
		}
	}
}
