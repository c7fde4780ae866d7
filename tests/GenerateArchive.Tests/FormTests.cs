/*
 * Drives the program's two windows through Program.Main, finding controls by name and sending keys
 * to the form's protected ProcessCmdKey. Grid cells are typed by editing and then moving to
 * another cell, so the form's checks run on leaving the cell. Each step gathers message box texts
 * with Shown and compares them in order. The volume tests open a 案卷表 row as admin, act in its
 * grid, and save with Ctrl+S. Some then reopen the volume to check what was stored. Most tests
 * make their own volume with a distinct number, since all tests share one database.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace GenerateArchive.Tests
{
	/// <summary>The program's two windows, each opened by Program.Main and used as a user does.</summary>
	public class FormTests : UserTest
	{
		/// <summary>
		/// Searches nested controls too; Single throws when the name matches no control or more
		/// than one, so a renamed control fails the test at once.
		/// </summary>
		static T Find<T>(Form form, string name) where T : Control => (T)form.Controls.Find(name, true).Single();

		/// <summary>A key as the form receives it from the keyboard.</summary>
		static void Press(Form form, Keys keys)
		{
			// 0x100 is WM_KEYDOWN; the message carries only the key code, while the keys argument
			// below keeps modifiers such as Ctrl.
			Message msg	= Message.Create(form.Handle, 0x100, (IntPtr)(keys & Keys.KeyCode), IntPtr.Zero);
			// The method is looked up on frmInputJuan, so the form passed must be one.
			typeof(frmInputJuan).GetMethod("ProcessCmdKey", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { msg, keys });
		}

		/// <summary>Types into a cell, then leaves it for the cell given.</summary>
		static void Type(DataGridView grid, int column, int row, string text, int toColumn = 1)
		{
			// Making the cell current gives the grid an editing control, whose text is then set
			// directly.
			grid.CurrentCell			= grid[column, row];
			grid.EditingControl.Text	= text;
			// Moving away ends the edit, which commits the text and runs the form's checks for the
			// cell left.
			grid.CurrentCell			= grid[toColumn, row];
		}

		/// <summary>Starts the program on a volume as the seeded administrator, and does the step in its grid.</summary>
		static void OpenVolume(string aid, Action<frmInputJuan, DataGridView> step)
		{
			// The arguments are login, password and volume number; the program signs in and opens
			// that volume's document list.
			Run<frmInputJuan>(new[] { "admin", "admin", aid }, form => step(form, Find<DataGridView>(form, "dataGridView1")));
		}

		/// <summary>
		/// Reads every row's cell as a string; a null value in the column would throw.
		/// </summary>
		static string[] Column(DataGridView grid, int column) => grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells[column].Value.ToString()).ToArray();

		[Fact]
		public void ChangesOwnPassword()
		{
			// InsertUser stores a user as inactive, so the user is activated below before signing
			// in.
			var user	= new C_User { 用户登录名 = "j2", 用户姓名 = "钱二", 用户密码 = "old", 功能权限 = C_Config.RIGHT_录入人员, 部门ID = 1 };
			user.用户ID	= db.InsertUser(user);
			user.激活	= true;
			db.UpdateUser(user);

			var said	= new List<string>();
			Run<frmChMyPs>(new[] { "j2", "old" }, form =>
			{
				Action<string, string, string> enter	= (current, new1, new2) =>
				{
					Find<TextBox>(form, "txt_ops").Text		= current;
					Find<TextBox>(form, "txt_nps1").Text	= new1;
					Find<TextBox>(form, "txt_nps2").Text	= new2;
					said.AddRange(Shown(Find<Button>(form, "btn_OK").PerformClick));
				};
				// Wrong current password, empty new password, then mismatched new passwords; each
				// shows one message and changes nothing.
				enter("wrong", "new", "new");
				enter("old", "", "");
				enter("old", "new", "other");
				Assert.Equal("old", db.GetUserByID(user.用户ID).用户密码);
				enter("old", "new", "new");
			});
			Assert.Equal(new[] { "输入的当前密码错误！", "密码不能为空！", "两次输入的新密码不一致！", "修改成功！" }, said);
			C_User changed	= db.GetUserByID(user.用户ID);
			Assert.Equal("new", changed.用户密码);
			Assert.True(changed.激活);
			Assert.True(db.SignIn("j2", "new"));
		}
	
		[Fact]
		public void AnUnknownVolumeIsRefusedAndSignedOut()
		{
			bool opened	= false;
			Assert.Equal(new[] { "档号 NO-SUCH 不存在！" }, Shown(() => OpenVolume("NO-SUCH", (form, grid) => { opened = true; form.Close(); })));
			Assert.False(opened);
			Assert.True(db.SignIn("admin", "admin"));
		}

		/// <summary>The seeded volume, which the README's start command opens.</summary>
		[Fact]
		public void EntersAVolumesDocumentList()
		{
			var said	= new List<string>();
			OpenVolume("0001-2021-0001", (form, grid) =>
			{
				Assert.Equal(new object[] { "0001-2021-0001", 1, "档发〔2021〕1号", "市档案局", "关于档案整理的通知", "20210305", "1/3" },
					grid.Rows[0].Cells.Cast<DataGridViewCell>().Take(7).Select(c => c.Value).ToArray());

				// Return adds row 2, and row 1's closing page "1/3" becomes a plain "1".
				Press(form, Keys.Return);
				Assert.Equal(new[] { "1", "2" }, Column(grid, 1));
				Assert.Equal("1", grid[6, 0].Value.ToString());
				Type(grid, 2, 1, "档发〔2021〕2号", 3);
				Type(grid, 3, 1, "市档案局", 4);
				Type(grid, 4, 1, "第二件", 5);
				Type(grid, 5, 1, "20210306", 6);
				Type(grid, 6, 1, "2/3", 7);

				// Inserting at row 2 shifts the old row 2 down to 3; deleting the current blank
				// row numbers them 1 and 2 again.
				grid.CurrentCell	= grid[2, 1];
				Find<Button>(form, "button2").PerformClick();
				Assert.Equal(new[] { "1", "2", "3" }, Column(grid, 1));
				Assert.Equal(new[] { "关于档案整理的通知", "", "第二件" }, Column(grid, 4));
				Find<Button>(form, "button1").PerformClick();
				Assert.Equal(new[] { "关于档案整理的通知", "第二件" }, Column(grid, 4));
				Assert.Equal(new[] { "1", "2" }, Column(grid, 1));

				// Down on the last row adds a row after it.
				grid.CurrentCell	= grid[8, 1];
				Press(form, Keys.Down);
				grid.CurrentCell	= grid[2, 2];
				// Ctrl+D copies the cell above, here the document number.
				Press(form, Keys.Control | Keys.D);
				Assert.Equal("档发〔2021〕2号", grid[2, 2].Value);
				Type(grid, 3, 2, "市档案局", 4);
				Type(grid, 4, 2, "第三件", 6);
				Type(grid, 6, 2, "3/3", 7);
				grid.CurrentCell	= grid[2, 2];
				Find<Button>(form, "button2").PerformClick();

				said.AddRange(Shown(() => Press(form, Keys.Control | Keys.S)));
			});
			Assert.Equal(new[] { "数据保存成功" }, said);
			// A successful save closes the form, which is what lets Run return.
			Assert.False(Application.OpenForms.OfType<frmInputJuan>().Any());

			OpenVolume("0001-2021-0001", (form, grid) =>
			{
				Assert.Equal(new[] { "关于档案整理的通知", "第二件", "第三件" }, Column(grid, 4));
				Assert.Equal(new[] { "1", "2", "3" }, Column(grid, 1));
				// Only the last row keeps its page as a closing page with "/".
				Assert.Equal(new[] { "1", "2", "3/3" }, Column(grid, 6));
				Assert.Equal(new[] { "1", "1", "1" }, Column(grid, 11));
				form.Close();
			});
		}

		[Fact]
		public void LeavingACellChecksItAndSavingNeedsAClosingPage()
		{
			Volume("J3-0002");
			var said	= new List<string>();
			OpenVolume("J3-0002", (form, grid) =>
			{
				Press(form, Keys.Return);
				// Each entry is column, row and text, left for column 7; the messages must match
				// the list below in order.
				foreach (var cell in new[] { Tuple.Create(6, 1, "1/3"), Tuple.Create(6, 1, "2"), Tuple.Create(6, 0, "1/3"), Tuple.Create(6, 0, "1"),
					Tuple.Create(5, 1, "2021036"), Tuple.Create(5, 1, "20211350"), Tuple.Create(4, 1, ""), Tuple.Create(3, 1, "") })
					said.AddRange(Shown(() => Type(grid, cell.Item1, cell.Item2, cell.Item3, 7)));
				// Rows with no closing page are refused here and again by Ctrl+S, and the form
				// stays open both times.
				said.AddRange(Shown(() => Find<Button>(form, "button10").PerformClick()));
				Assert.True(form.Visible);
				// Deleting both rows; the second delete says that no row is left to move to.
				Shown(() => { Find<Button>(form, "button1").PerformClick(); Find<Button>(form, "button1").PerformClick(); });
				said.AddRange(Shown(() => Press(form, Keys.Control | Keys.S)));
				Assert.True(form.Visible);
				form.Close();
			});
			Assert.Equal(new[] { "页号输入的数字不能比上一行页号数字小，请重新输入。", "是封口页，应带‘/’，请重新输入。", "页号输入的应是数字，不是最封口页，不应带‘/’，请重新输入。",
				"日期输入的不是8位数据，请重新输入。", "日期输入错误，不能转换为日期型数据，请重新输入。", "题名是必填字段", "责任者是必填字段", "未发现有封口页，请检查", "未发现有封口页，请检查" }, said);
			Assert.Empty(db.GetJuanData("select * from 卷内目录 where 档号='J3-0002'").Tables[0].Rows);
		}

		[Fact]
		public void AnEightDigitDateSeedsTheFirstRowAsItIs()
		{
			Volume("J3-0004");
			// Volume writes the date as "2021-3-5"; this makes it eight digits.
			Exec("update 案卷表 set 成文日期='20210305' where 档号=@v", "J3-0004");
			object date	= null;
			OpenVolume("J3-0004", (form, grid) =>
			{
				date	= grid[5, 0].Value;
				form.Close();
			});
			Assert.Equal("20210305", date);
		}

		[Fact]
		public void SavingKeepsTheCurrentRowsEditAndAFailedSaveKeepsTheForm()
		{
			Volume("J3-0005");
			Assert.Equal(new[] { "数据保存成功" }, Shown(() => OpenVolume("J3-0005", (form, grid) =>
			{
				Type(grid, 4, 0, "改过的题名", 7);
				Press(form, Keys.Control | Keys.S);
			})));
			var said	= new List<string>();
			OpenVolume("J3-0005", (form, grid) =>
			{
				Assert.Equal("改过的题名", grid[4, 0].Value);
				// Another user removes the saved row, so this save fails.
				Exec("delete from 卷内目录 where 档号=@v", "J3-0005");
				Type(grid, 4, 0, "又改过的题名", 7);
				said.AddRange(Shown(() => Press(form, Keys.Control | Keys.S)));
				Assert.True(form.Visible);
				Assert.Equal("又改过的题名", grid[4, 0].Value);
				form.Close();
			});
			Assert.Equal("数据保存失败", said.Last());
		}

		[Fact]
		public void AnOverlongTitleTurnsRedWhileTyped()
		{
			Volume("J3-0003");
			OpenVolume("J3-0003", (form, grid) =>
			{
				grid.CurrentCell	= grid[4, 0];
				Control editor	= grid.EditingControl;
				// 121 characters turns the editor red while it is typed; a short title turns it
				// back to black.
				editor.Text		= new string('题', 121);
				Assert.Equal(Color.Red, editor.ForeColor);
				editor.Text		= "短题名";
				Assert.Equal(Color.Black, editor.ForeColor);
				form.Close();
			});
		}
	}
}
