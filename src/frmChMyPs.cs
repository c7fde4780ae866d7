/*
 * A modal dialog for changing the signed-in user's password. OK reloads that user's record, checks
 * the typed current password, then requires a non-empty new password entered identically twice. It
 * saves the change and closes with DialogResult.OK only when the update reports one row.
 */
using System;
using System.Data.OleDb;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
namespace GenerateArchive
{
	public class frmChMyPs : Form
	{
		private TextBox txt_nps2;

		private Label label3;

		private TextBox txt_nps1;

		private Label label2;

		private TextBox txt_ops;

		private Label label1;

		private Button btn_Cancel;

		private Button btn_OK;

		private IContainer components = null;

		public frmChMyPs()
		{
			InitializeComponent();
		}

		private void btn_Cancel_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
		}

		private void btn_OK_Click(object sender, EventArgs e)
		{
			MDBData dbd = new MDBData();
			C_User user = dbd.GetUserByID(C_Config.appUserID);
			// This is an exact, case-sensitive comparison with the stored value.
			if (txt_ops.Text != user.用户密码)
			{
				MessageBox.Show("输入的当前密码错误！", "错误", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return;
			}
			if (txt_nps1.Text == "")
			{
				MessageBox.Show("密码不能为空！", "错误", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return;
			}
			if (txt_nps1.Text != txt_nps2.Text)
			{
				MessageBox.Show("两次输入的新密码不一致！", "错误", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return;
			}
			user.用户密码 = txt_nps1.Text;
			// Any count other than 1, such as 0, shows the failure message and keeps the dialog
			// open.
			if (dbd.UpdateUser(user) == 1)
			{
				MessageBox.Show("修改成功！");
				DialogResult = DialogResult.OK;
			}
			else
			{
				MessageBox.Show("修改密码失败！", "错误", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return;
			}
			dbd.Dispose();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// All three password boxes mask input and cap it at 16 characters.
		/// </summary>
		private void InitializeComponent()
		{
			txt_nps2 = new System.Windows.Forms.TextBox();
			label3 = new System.Windows.Forms.Label();
			txt_nps1 = new System.Windows.Forms.TextBox();
			label2 = new System.Windows.Forms.Label();
			txt_ops = new System.Windows.Forms.TextBox();
			label1 = new System.Windows.Forms.Label();
			btn_Cancel = new System.Windows.Forms.Button();
			btn_OK = new System.Windows.Forms.Button();
			SuspendLayout();
			txt_nps2.Location = new System.Drawing.Point(14, 112);
			txt_nps2.MaxLength = 16;
			txt_nps2.Name = "txt_nps2";
			txt_nps2.PasswordChar = '●';
			txt_nps2.Size = new System.Drawing.Size(218, 21);
			txt_nps2.TabIndex = 7;
			label3.AutoSize = true;
			label3.BackColor = System.Drawing.Color.Transparent;
			label3.Location = new System.Drawing.Point(12, 97);
			label3.Name = "label3";
			label3.Size = new System.Drawing.Size(125, 12);
			label3.TabIndex = 9;
			label3.Text = "再次输入密码以确认：";
			txt_nps1.Location = new System.Drawing.Point(14, 69);
			txt_nps1.MaxLength = 16;
			txt_nps1.Name = "txt_nps1";
			txt_nps1.PasswordChar = '●';
			txt_nps1.Size = new System.Drawing.Size(218, 21);
			txt_nps1.TabIndex = 6;
			label2.AutoSize = true;
			label2.BackColor = System.Drawing.Color.Transparent;
			label2.Location = new System.Drawing.Point(12, 54);
			label2.Name = "label2";
			label2.Size = new System.Drawing.Size(77, 12);
			label2.TabIndex = 10;
			label2.Text = "输入新密码：";
			txt_ops.Location = new System.Drawing.Point(14, 24);
			txt_ops.MaxLength = 16;
			txt_ops.Name = "txt_ops";
			txt_ops.PasswordChar = '●';
			txt_ops.Size = new System.Drawing.Size(218, 21);
			txt_ops.TabIndex = 5;
			label1.AutoSize = true;
			label1.BackColor = System.Drawing.Color.Transparent;
			label1.Location = new System.Drawing.Point(12, 9);
			label1.Name = "label1";
			label1.Size = new System.Drawing.Size(77, 12);
			label1.TabIndex = 11;
			label1.Text = "当前的密码：";
			btn_Cancel.Location = new System.Drawing.Point(154, 148);
			btn_Cancel.Name = "btn_Cancel";
			btn_Cancel.Size = new System.Drawing.Size(87, 28);
			btn_Cancel.TabIndex = 12;
			btn_Cancel.Text = "取消";
			btn_Cancel.UseVisualStyleBackColor = true;
			btn_Cancel.Click += new System.EventHandler(btn_Cancel_Click);
			btn_OK.Location = new System.Drawing.Point(50, 148);
			btn_OK.Name = "btn_OK";
			btn_OK.Size = new System.Drawing.Size(87, 28);
			btn_OK.TabIndex = 8;
			btn_OK.Text = "完成";
			btn_OK.UseVisualStyleBackColor = true;
			btn_OK.Click += new System.EventHandler(btn_OK_Click);
			AutoScaleDimensions = new System.Drawing.SizeF(6f, 12f);
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			ClientSize = new System.Drawing.Size(253, 196);
			Controls.Add(txt_nps2);
			Controls.Add(label3);
			Controls.Add(txt_nps1);
			Controls.Add(label2);
			Controls.Add(txt_ops);
			Controls.Add(label1);
			Controls.Add(btn_Cancel);
			Controls.Add(btn_OK);
			Name = "frmChMyPs";
			Text = "修改密码";
			ResumeLayout(false);
			PerformLayout();
		}
	}
}
