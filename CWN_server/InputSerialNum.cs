/*
 * Dialog that shows a machine-derived serial in a read-only box and accepts a registration code
 * typed by the user. On load, the MAC address from StringEncrypt.GetMacAddress is passed through
 * StringEncrypt.Encrypt to build the serial. On confirm, the typed code is compared with
 * StringEncrypt.MakeString of that serial, and only an exact match after trimming is passed to
 * CheckReg.SetSerialNum.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace CWN_server
{
	/// <summary>
	/// InputSerialNum 的摘要说明。
	/// </summary>
	public class InputSerialNum : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox txtUserSerialNum;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Button btnConfirm;
		private System.Windows.Forms.Button btnCancle;
		private System.Windows.Forms.TextBox txtRegisterNum;
		/// <summary> 
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.Container components = null;

		public InputSerialNum()
		{
			//
			// Windows 窗体设计器支持所必需的
			//
			InitializeComponent();
		}

		/// <summary> 
		/// 清理所有正在使用的资源。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows 窗体设计器生成的代码
		/// <summary>
		/// 设计器支持所必需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InputSerialNum));
			this.label1 = new System.Windows.Forms.Label();
			this.txtUserSerialNum = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.txtRegisterNum = new System.Windows.Forms.TextBox();
			this.btnConfirm = new System.Windows.Forms.Button();
			this.btnCancle = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(24, 24);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(80, 16);
			this.label1.TabIndex = 0;
			this.label1.Text = "用户序列号：";
			// 
			// txtUserSerialNum
			// 
			this.txtUserSerialNum.BackColor = System.Drawing.Color.White;
			this.txtUserSerialNum.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtUserSerialNum.Location = new System.Drawing.Point(112, 16);
			this.txtUserSerialNum.Name = "txtUserSerialNum";
			this.txtUserSerialNum.ReadOnly = true;
			this.txtUserSerialNum.Size = new System.Drawing.Size(184, 21);
			this.txtUserSerialNum.TabIndex = 1;
			this.txtUserSerialNum.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(24, 56);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(80, 16);
			this.label2.TabIndex = 2;
			this.label2.Text = "注  册  码：";
			// 
			// txtRegisterNum
			// 
			this.txtRegisterNum.Location = new System.Drawing.Point(112, 48);
			this.txtRegisterNum.Name = "txtRegisterNum";
			this.txtRegisterNum.Size = new System.Drawing.Size(184, 21);
			this.txtRegisterNum.TabIndex = 3;
			this.txtRegisterNum.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			// 
			// btnConfirm
			// 
			this.btnConfirm.Location = new System.Drawing.Point(81, 90);
			this.btnConfirm.Name = "btnConfirm";
			this.btnConfirm.Size = new System.Drawing.Size(75, 23);
			this.btnConfirm.TabIndex = 4;
			this.btnConfirm.Text = "确定(&D)";
			this.btnConfirm.Click += new System.EventHandler(this.btnConfirm_Click);
			// 
			// btnCancle
			// 
			this.btnCancle.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancle.Location = new System.Drawing.Point(177, 90);
			this.btnCancle.Name = "btnCancle";
			this.btnCancle.Size = new System.Drawing.Size(75, 23);
			this.btnCancle.TabIndex = 5;
			this.btnCancle.Text = "取消(&C)";
			this.btnCancle.Click += new System.EventHandler(this.btnCancle_Click);
			// 
			// InputSerialNum
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.ClientSize = new System.Drawing.Size(336, 125);
			this.Controls.Add(this.btnCancle);
			this.Controls.Add(this.btnConfirm);
			this.Controls.Add(this.txtRegisterNum);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.txtUserSerialNum);
			this.Controls.Add(this.label1);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "InputSerialNum";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "输入注册码";
			this.TopMost = true;
			this.Load += new System.EventHandler(this.InputSerialNum_Load);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		private void InputSerialNum_Load(object sender, System.EventArgs e)
		{
            try
            {
                // Any failure here, including no adapter being found, is swallowed and leaves the
                // serial box empty, which btnConfirm_Click then reports with
                // REGISTER_GENERALERROR.
                this.txtUserSerialNum.Text = StringEncrypt.Encrypt(StringEncrypt.GetMacAddress());
            }
            catch { }
        }

		private void btnConfirm_Click(object sender, System.EventArgs e)
		{
            // The checks run in order, a missing code first and then a missing serial; a code that
            // does not match shows no message and leaves the dialog open.
            if (this.txtRegisterNum.Text.Trim() == string.Empty)
                MessageBox.Show(this, MessageString.REGISTER_ERROR, MessageString.MESSAGEBOXCAPTION, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            else if (this.txtUserSerialNum.Text.Trim() == string.Empty)
                MessageBox.Show(this, MessageString.REGISTER_GENERALERROR, MessageString.MESSAGEBOXCAPTION, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            else if (StringEncrypt.MakeString(txtUserSerialNum.Text) == this.txtRegisterNum.Text.Trim())
	        {
		        CheckReg checkRegister = new CheckReg();
	            checkRegister.SetSerialNum(this.txtRegisterNum.Text.Trim());
	        }
		}
		/// <summary>
		/// The button's designer setting also makes the click set DialogResult to Cancel before the
		/// form closes.
		/// </summary>
		private void btnCancle_Click(object sender, System.EventArgs e)
		{
			this.Close(); 
		}
	}
}
