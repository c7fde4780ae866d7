/*
 * Missing login arguments reach SignIn as empty strings, and a refused sign-in ends the program
 * before any window opens or SignOut runs. With a third argument, the first six columns of that
 * archive number's first record go to frmInputJuan; an unknown number only shows a message before
 * signing out.
 */
using System;
using System.Collections;
using System.Configuration;
using System.Data;
using System.Windows.Forms;

namespace GenerateArchive
{
	/// <summary>
	/// 程序入口：登录，打开案卷录入窗口或修改密码窗口，关闭后退出登录
	/// </summary>
	public static class Program
	{
		/// <summary>
		/// 参数：登录名 密码 [档号]
		/// </summary>
		[STAThread]
		public static void Main(string[] args)
		{
			C_Config.conStr	= ConfigurationManager.ConnectionStrings["getArchive"].ConnectionString;
			MDBData dbd		= new MDBData();
			if (!dbd.SignIn(args.Length > 0 ? args[0] : "", args.Length > 1 ? args[1] : ""))
				return;
			if (args.Length > 2)
			{
				DataRowCollection rows	= dbd.getAnDataBy档号(args[2]).Tables[0].Rows;
				if (rows.Count == 0)
					MessageBox.Show ("档号 " + args[2] + " 不存在！");
				else
				{
					ArrayList list	= new ArrayList();
					for (int i = 0; i < 6; i++)
						list.Add(rows[0][i]);
					Application.Run(new frmInputJuan(args[2], list, 120, 50, 30));
				}
			}
			else
			{
				new frmChMyPs().ShowDialog();
			}
			dbd.SignOut();
		}
	}
}
