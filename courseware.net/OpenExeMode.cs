/*
 * Dialog that lists the Mode elements of cwconfig.xml by Name and saves the chosen mode's Number
 * as OpenExeMode in norlavio.ini beside the executable. modeNumbers runs parallel to the combo box
 * items, so an index into one gives the matching value in the other. If CWConfigPath is unset or
 * the file is missing, the list stays empty and OK saves nothing.
 */
using System.Collections;
using System.Windows.Forms;
using System.Xml;

namespace courseware.net
{
	/// <summary>
	/// 打开方式设定：列出 cwconfig.xml 中的打开方式，选中的编号保存到 norlavio.ini
	/// </summary>
	public class OpenExeMode : System.Windows.Forms.Form
	{
		private string cwConfigPath;
		private Config config;
		private ArrayList modeNumbers = new ArrayList();
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ComboBox cbxMode;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;

		public OpenExeMode()
		{
			InitializeComponent();
			config = new Config();
			config.Path = Application.StartupPath + @"\norlavio.ini";
		}
		/// <summary>
		/// 服务器上 cwconfig.xml 的路径
		/// </summary>
		public string CWConfigPath
		{
			get { return cwConfigPath; }
			set { cwConfigPath = value; }
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.cbxMode = new System.Windows.Forms.ComboBox();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(24, 24);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(72, 16);
			this.label1.Text = "打开方式：";
			// 
			// cbxMode
			// 
			this.cbxMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbxMode.Location = new System.Drawing.Point(100, 20);
			this.cbxMode.Name = "cbxMode";
			this.cbxMode.Size = new System.Drawing.Size(170, 20);
			this.cbxMode.TabIndex = 0;
			// 
			// btnOK
			// 
			this.btnOK.Location = new System.Drawing.Point(64, 64);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(75, 23);
			this.btnOK.TabIndex = 1;
			this.btnOK.Text = "确定(&O)";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(160, 64);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 2;
			this.btnCancel.Text = "取消(&C)";
			// 
			// OpenExeMode
			// 
			this.AcceptButton = this.btnOK;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(296, 104);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.cbxMode);
			this.Controls.Add(this.label1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "OpenExeMode";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "打开方式设定";
			this.Load += new System.EventHandler(this.OpenExeMode_Load);
			this.ResumeLayout(false);
		}
		#endregion

		private void OpenExeMode_Load(object sender, System.EventArgs e)
		{
			if (cwConfigPath == null || !System.IO.File.Exists(cwConfigPath))
				return;
			XmlDocument xmlDoc = new XmlDocument();
			xmlDoc.Load(cwConfigPath);
			foreach (XmlNode mode in xmlDoc.DocumentElement.SelectNodes("Mode"))
			{
				// The attribute lookups and int.Parse throw if a Mode lacks Number or Name or has
				// a non-numeric Number.
				modeNumbers.Add(int.Parse(mode.Attributes["Number"].Value));
				cbxMode.Items.Add(mode.Attributes["Name"].Value);
			}
			int index = modeNumbers.IndexOf(config.OpenExeMode);
			// Selects the saved mode, else the first mode, else nothing; for example, a saved 2
			// with numbers [1,2] selects index 1, and an unset value (-1) falls back to 0.
			cbxMode.SelectedIndex = index >= 0 ? index : (cbxMode.Items.Count > 0 ? 0 : -1);
		}

		private void btnOK_Click(object sender, System.EventArgs e)
		{
			if (cbxMode.SelectedIndex >= 0)
				config.OpenExeMode = (int)modeNumbers[cbxMode.SelectedIndex];
			// Setting DialogResult closes the modal dialog.
			this.DialogResult = DialogResult.OK;
		}
	}
}
