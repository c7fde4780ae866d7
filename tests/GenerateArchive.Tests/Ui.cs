using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GenerateArchive.Tests
{
	/// <summary>
	/// Base of the tests: the program's own connection setting, and a user who reads and clicks away every
	/// message box. A message box that a test did not ask for fails it; the login is signed out at the end.
	/// </summary>
	public abstract class UserTest : IDisposable
	{
		protected readonly MDBData db	= new MDBData();
		readonly List<string> shown		= new List<string>();
		readonly Timer user				= new Timer { Interval = 20 };

		protected UserTest()
		{
			C_Config.conStr	= ConfigurationManager.ConnectionStrings["getArchive"].ConnectionString;
			user.Tick	+= (s, e) =>
			{
				Form box	= Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm" && f.Visible);
				if (box == null)
					return;
				shown.Add((string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box));
				((Button[])box.GetType().GetField("buttons", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box))[0].PerformClick();
			};
			user.Start();
		}

		/// <summary>The message boxes that a step of a test shows.</summary>
		protected string[] Shown(Action step)
		{
			int from	= shown.Count;
			step();
			string[] texts	= shown.Skip(from).ToArray();
			shown.RemoveRange(from, texts.Length);
			return texts;
		}

		/// <summary>A volume of 案卷表, written through MDBData as the volume job writes it.</summary>
		protected void Volume(string aid)
		{
			DataTable an	= db.getAllAnData("全宗1").Tables[0];
			DataRow row		= an.NewRow();
			row["档号"]		= aid;
			row["全宗号"]	= "全宗1";
			row["文号"]		= "档发〔2021〕1号";
			row["责任者"]	= "市档案局";
			row["文件题名"]	= "关于档案整理的通知";
			row["成文日期"]	= "2021-3-5";
			row["页数"]		= "3";
			row["备注"]		= "";
			row["用户ID"]	= C_Config.appUserID;
			an.Rows.Add(row);
			Assert.True(db.UpdateAnByDataTable(an, aid));
		}

		/// <summary>Writes rows that no method of MDBData writes.</summary>
		protected static void Exec(string sql, string value)
		{
			using (var conn = new SqlConnection(C_Config.conStr))
			using (var comm = new SqlCommand(sql, conn))
			{
				comm.Parameters.AddWithValue("@v", value);
				conn.Open();
				comm.ExecuteNonQuery();
			}
		}

		/// <summary>Starts the program as a user does, and does the step once its window is open.</summary>
		protected static void Run<T>(string[] args, Action<T> step) where T : Form
		{
			var start	= new Timer { Interval = 100 };
			start.Tick	+= (s, e) =>
			{
				T form	= Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
				if (form == null)
					return;
				start.Dispose();
				step(form);
			};
			start.Start();
			Program.Main(args);
			start.Dispose();
		}

		public void Dispose()
		{
			db.SignOut();
			user.Dispose();
			Assert.True(shown.Count == 0, string.Join("\n", shown));
		}
	}

	/// <summary>The data jobs' tests run with the seeded administrator signed in, as Program signs in.</summary>
	public abstract class SignedIn : UserTest
	{
		protected SignedIn()
		{
			Assert.True(db.SignIn("admin", "admin"));
		}
	}
}
