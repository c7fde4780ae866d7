/*
 * Runs MDBData's data jobs against the test database, with each test writing rows under archive
 * numbers of its own and checking them through other MDBData methods, so that a save and its
 * matching query are tested together. Several tests fetch a DataTable from MDBData, edit, add or
 * delete rows in it and hand it back, so that one call saves all those changes. Some tests change
 * the static C_Config.conStr or C_Config.appUserID and then set it back, because every test shares
 * these values.
 */
using System;
using System.Collections;
using System.Data;
using System.Linq;
using Xunit;

namespace GenerateArchive.Tests
{
	/// <summary>The data jobs, each through MDBData as the program calls it.</summary>
	public class DataJobsTests : SignedIn
	{
		/// <summary>
		/// Gives each row's value of the named column as text, in row order, so comparing it with
		/// an array checks the order as well; a DBNull gives an empty string.
		/// </summary>
		static string[] Column(DataTable dt, string name) => dt.Rows.Cast<DataRow>().Select(r => r[name].ToString()).ToArray();

		[Fact]
		public void DepartmentsAndUsers()
		{
			Assert.True(db.InsertDepartment(new C_Deptment { 部门名称 = "档案室" }));
			C_Deptment dept	= db.GetAllDepartments().Cast<C_Deptment>().Single(d => d.部门名称 == "档案室");
			dept.部门名称	= "档案科";
			Assert.True(db.UpdateDepartment(dept));
			Assert.Equal("档案科", db.GetDepartmentByID(dept.部门ID).部门名称);
			Assert.Contains("档案科", Column(db.GetAllDeptments(), "部门名称"));

			// The new user belongs to the department just renamed, so the department lookups below
			// find only this user.
			var user	= new C_User { 用户登录名 = "j4", 用户姓名 = "李四", 用户密码 = "secret", 功能权限 = C_Config.RIGHT_录入人员, 部门ID = dept.部门ID };
			user.用户ID	= db.InsertUser(user);
			Assert.True(user.用户ID > 1);
			// The password is stored as Encrypt of the plain text with ENC_KEY, yet GetUserByID
			// returns the plain text, so reading decrypts what InsertUser encrypted.
			Assert.Equal(db.Encrypt("secret", "ENC_KEY"), db.GetAllUserBy部门ID(dept.部门ID).Rows[0]["用户密码"]);
			C_User read	= db.GetUserByID(user.用户ID);
			Assert.Equal("secret", read.用户密码);
			// A new user starts inactive; UpdateUser, returning 1, then stores both the new name
			// and the activation.
			Assert.False(read.激活);
			read.用户姓名	= "李四四";
			read.激活		= true;
			Assert.Equal(1, db.UpdateUser(read));
			C_User listed	= db.GetUsersBy部门ID(dept.部门ID).Cast<C_User>().Single();
			Assert.Equal(new object[] { "j4", "李四四", "secret", true }, new object[] { listed.用户登录名, listed.用户姓名, listed.用户密码, listed.激活 });
			Assert.Equal(1, db.DeleteUserOption(user.用户ID));
			// After DeleteUserOption the department has no users left, so GetUsersBy部门ID gives an
			// empty list.
			Assert.Empty(db.GetUsersBy部门ID(dept.部门ID));

			// KickOut of admin comes first so that signing in as admin again is accepted; the
			// result of Shown for that sign-in must also be empty.
			db.KickOut("admin");
			Assert.Empty(Shown(() => Assert.True(db.SignIn("admin", "admin"))));
		}

		[Fact]
		public void InsertUserRefusesATakenLoginName()
		{
			// A login name already held by user 1 (admin, named 管理员) makes InsertUser return no
			// positive ID and leaves that user unchanged.
			Assert.False(db.InsertUser(new C_User { 用户登录名 = "admin", 用户姓名 = "另一个", 用户密码 = "x", 部门ID = 1 }) > 0);
			Assert.Equal("管理员", db.GetUserByID(1).用户姓名);
		}

		[Fact]
		public void AUserLookUpThatCannotReachTheDatabaseGivesAnEmptyUser()
		{
			string conStr	= C_Config.conStr;
			// Port 1 on the loopback address with a one-second timeout makes the connection fail
			// quickly; the finally block restores conStr because it is static and the other tests
			// use it.
			C_Config.conStr	= "Data Source=127.0.0.1,1;Initial Catalog=getArchive;User ID=sa;Password=sa;Connect Timeout=1";
			try
			{
				// A lookup that cannot connect yields a user whose login name is empty, instead of
				// throwing.
				Assert.Equal("", db.GetUserByID(1).用户登录名);
			}
			finally
			{
				C_Config.conStr	= conStr;
			}
		}

		[Fact]
		public void Titles()
		{
			Assert.Equal(1, db.DeleteAllTitle());
			Assert.Equal(1, db.InsertTitle(2, "乙"));
			db.InsertTitle(1, "甲");
			// A title whose text 甲 is already present gives -2, even under another position number
			// (3 against 1), while a new title gives 1.
			Assert.Equal(-2, db.InsertTitle(3, "甲"));
			DataTable dt	= db.GetTitleData().Tables[0];
			// GetTitleData orders by the position number, so 甲 (1) comes before 乙 (2) although it
			// was inserted later.
			Assert.Equal(new[] { "甲", "乙" }, Column(dt, "题名"));

			int id	= db.getIDfromTitle("乙");
			Assert.Equal(1, db.UpdateTitle(id, "丙"));
			// After the rename, looking up the old text gives -1.
			Assert.Equal(-1, db.getIDfromTitle("乙"));
			Assert.Equal(1, db.DeleteTitle(id));

			dt		= db.GetTitleData().Tables[0];
			// Only 甲 is left here: it is renamed 丁, and a row 戊 with position 0 and a null first
			// column is added. One UpdateTitleByDataTable call saves both changes, and 戊 (0) then
			// sorts ahead of 丁 (1).
			dt.Rows[0]["题名"]	= "丁";
			dt.Rows.Add(null, 0, "戊");
			Assert.True(db.UpdateTitleByDataTable(dt));
			Assert.Equal(new[] { "戊", "丁" }, Column(db.GetTitleData().Tables[0], "题名"));
		}

		[Fact]
		public void DocumentListSavesAndDeletes()
		{
			const string aid	= "ZZ-J6";
			DataTable dt	= db.getJuanDataBy档号(aid).Tables[0];
			// Rows are filled by position in the column order of getJuanDataBy档号's table, ending
			// with the completion time and the current C_Config.appUserID.
			dt.Rows.Add(aid, 1, "文1", "甲", "题名一", "20210305", "1", "", "", null, DateTime.Now, C_Config.appUserID);
			dt.Rows.Add(aid, 2, "文2", "乙", "题名二", "20210306", "2/2", "", "", null, DateTime.Now, C_Config.appUserID);
			Assert.True(db.UpdateJuanByDataTable(dt, aid));
			dt		= db.getJuanDataBy档号(aid).Tables[0];
			Assert.Equal(new[] { "题名一", "题名二" }, Column(dt, "题名"));
			// The id column comes back as the table's primary key, which lets the next save apply
			// edits and deletions to the existing rows.
			Assert.Equal(dt.Columns["id"], dt.PrimaryKey.Single());

			dt.Rows[0]["题名"]	= "改过的题名";
			dt.Rows[1].Delete();
			dt.Rows.Add(aid, 3, "文3", "丙", "题名三", "20210307", "3/3", "", "", null, DateTime.Now, C_Config.appUserID);
			// One save applies an edit, a deletion and an insertion, leaving 改过的题名 and 题名三 in that
			// order.
			Assert.True(db.UpdateJuanByDataTable(dt, aid));
			Assert.Equal(new[] { "改过的题名", "题名三" }, Column(db.getJuanDataBy档号(aid).Tables[0], "题名"));

			Assert.True(db.existAid(aid));
			Assert.Equal(aid, db.getLastAid());
			Assert.Equal(2, db.countJuanData("select count(*) from 卷内目录 where 档号='" + aid + "'"));
			ArrayList ids	= db.getJuanIDFromAid(aid);
			Assert.Equal(2, ids.Count);
			int id	= (int)ids[0];
			Assert.Single(db.GetJuanDataFromID(id).Tables[0].Rows);
			Assert.Equal(aid, db.getAllJuanDataFromID(id).Tables[0].Rows[0]["档号"]);
			Assert.Equal(2, db.GetJuanData("select * from 卷内目录 where 档号='" + aid + "'").Tables[0].Rows.Count);
			Assert.Contains("题名三", Column(db.GetData1Search("档号='" + aid + "'", "题名,责任者").Tables[0], "题名"));
			Assert.Equal(2, db.GetData("卷内目录", "档号='" + aid + "'").Length);

			// deleteJuanData reports 0 here, yet the next assertion finds only one of the two IDs
			// left.
			Assert.Equal(0, db.deleteJuanData(id));
			Assert.Single(db.getJuanIDFromAid(aid));
			// DeleteJuanBy档号 returns 1 and removes the remaining row, so existAid turns false.
			Assert.Equal(1, db.DeleteJuanBy档号(aid));
			Assert.False(db.existAid(aid));
		}

		[Fact]
		public void OtherColumnSetsOfTheDocumentList()
		{
			const string aid	= "J6-columns";
			DataTable dt	= db.getJuanDataNoUserBy档号(aid).Tables[0];
			DataRow row		= dt.NewRow();
			row["档号"]		= aid;
			row["卷内序号"]	= 1;
			row["文件材料题名"]	= "养老材料";
			row["姓名"]		= "王五";
			row["用户ID"]	= C_Config.appUserID;
			dt.Rows.Add(row);
			// MultiUpdateData saves a row with only some of its columns set, under the given
			// archive number.
			Assert.True(db.MultiUpdateData(dt, aid));
			DataRow saved	= db.getAllJuanDataFromID(aid, 1).Tables[0].Rows.Cast<DataRow>().Single();
			Assert.Equal("养老材料", saved["文件材料题名"]);
			// getIDfromJuan matches on archive number, title and sequence value, so the title is
			// written directly first.
			Exec("update 卷内目录 set 题名='养老题名' where 档号=@v", aid);
			Assert.Equal(saved["id"], db.getIDfromJuan(new C_Juan { 档号 = aid, 题名 = "养老题名", 顺序号 = "1" }));

			DataTable one	= db.getAllJuanDataFromID((int)saved["id"]).Tables[0];
			one.Rows[0]["姓名"]	= "王五五";
			Assert.True(db.UpdateJuanByID(one, (int)saved["id"]));
			Assert.Equal("王五五", db.GetJuanDataFromID((int)saved["id"]).Tables[0].Rows[0]["姓名"]);

			var ds	= new DataSet();
			DataTable batch	= ds.Tables.Add();
			// 顺序号 and 用户ID are int, 完成时间 is DateTime and every other column is string; the one row
			// belongs to user 99.
			foreach (string c in new[] { "档号", "顺序号", "页次", "文件编号", "责任者", "文件材料题名", "日期", "备注", "姓名", "姓名2", "完成时间", "用户ID" })
				batch.Columns.Add(c, c == "顺序号" || c == "用户ID" ? typeof(int) : c == "完成时间" ? typeof(DateTime) : typeof(string));
			batch.Rows.Add(aid, 7, "1", "文7", "甲", "兵役材料", "20200101", "", "赵六", "", DateTime.Now, 99);
			db.batchInsert(ds);
			// getJuanDataBy returns only rows of the current C_Config.appUserID, so the value is
			// switched to the batch row's user 99 for this read and then back to 1.
			C_Config.appUserID	= 99;
			DataTable service	= db.getJuanDataBy(aid, 7);
			C_Config.appUserID	= 1;
			Assert.Equal("兵役材料", service.Rows.Cast<DataRow>().Single()["文件材料题名"]);
			// batchDelelte acts on the row marked deleted in the DataSet; afterwards no row of
			// user 99 is left, and only the MultiUpdateData row remains under the archive number.
			batch.Rows[0].Delete();
			db.batchDelelte(ds);
			Assert.Equal(0, db.countJuanData("select count(*) from 卷内目录 where 用户ID=99"));
			Assert.Equal(new[] { "养老材料" }, Column(db.getJuanDataNoUserBy档号(aid).Tables[0], "文件材料题名"));
		}

		[Fact]
		public void Volumes()
		{
			const string aid	= "J7-0001";
			Volume(aid);
			Assert.True(db.existAnAid(aid));
			Assert.Equal("关于档案整理的通知", db.getAnDataBy档号(aid).Tables[0].Rows[0]["文件题名"]);
			Assert.Equal(new[] { aid }, Column(db.getAllAnData("全宗1").Tables[0], "档号"));
			Assert.Equal(aid, db.getLastAnAid());

			DataTable juan	= db.getJuanDataBy档号(aid).Tables[0];
			juan.Rows.Add(aid, 1, "", "甲", "题名", "20210305", "1/1", "", "", null, DateTime.Now, C_Config.appUserID);
			// DeleteAnBy档号 removes the volume and also the document rows saved under it, as
			// existAid turning false shows.
			Assert.True(db.UpdateJuanByDataTable(juan, aid));
			Assert.Equal(1, db.DeleteAnBy档号(aid));
			Assert.False(db.existAnAid(aid));
			Assert.False(db.existAid(aid));
		}

		[Fact]
		public void KeyRecords()
		{
			const string aid	= "J8-0001";
			DataTable dt	= db.getKeyDataBy档号(aid).Tables[0];
			// The first column is left null, and 用户ID is set separately before saving.
			dt.Rows.Add(null, aid, "全宗1", "文号", "要素题名");
			dt.Rows[0]["用户ID"]	= C_Config.appUserID;
			Assert.True(db.UpdateKeyByDataTable(dt));
			Assert.True(db.existKeyAid(aid));
			Assert.Equal("要素题名", db.getKeyDataBy档号(aid).Tables[0].Rows[0]["文件题名"]);

			Assert.Equal("要素题名", db.getKeyDataNoUserBy档号(aid).Tables[0].Rows.Cast<DataRow>().Single()["文件题名"]);
			Assert.Equal(1, db.DeleteKeyBy档号(aid));
			Assert.False(db.existKeyAid(aid));
		}

		[Fact]
		public void IdCardNumbers()
		{
			// Both forms are valid and convert into each other: the 15-digit 110105491231002 gains
			// the century 19 and the check character X to become 11010519491231002X, and per18To15
			// drops them again.
			Assert.True(db.CheckIDCard("11010519491231002X"));
			Assert.True(db.CheckIDCard("110105491231002"));
			Assert.Equal("11010519491231002X", db.per15To18("110105491231002"));
			Assert.Equal("110105491231002", db.per18To15("11010519491231002X"));

			DataTable dt	= db.getJuanDataNoUserBy档号("J9-0001").Tables[0];
			DataRow row		= dt.NewRow();
			row["档号"]		= "J9-0001";
			row["姓名"]		= "孙七";
			row["身份证号"]	= "110105491231002";
			dt.Rows.Add(row);
			// The number is stored in its 15-digit form.
			Assert.True(db.MultiUpdateData(dt, "J9-0001"));
			// A lookup by the 18-digit form still finds the row stored with the 15-digit number,
			// while isSameCardID is true only for the form as stored.
			Assert.Equal("孙七", db.getJuanDataFromCardID("11010519491231002X").Tables[0].Rows[0]["姓名"]);
			Assert.Equal(new[] { "孙七" }, Column(db.getNamesFromCardID("11010519491231002X").Tables[0], "姓名"));
			Assert.True(db.isSameCardID("110105491231002"));
			Assert.False(db.isSameCardID("11010519491231002X"));
			// existSameContent is true when the value appears under an archive number other than
			// the given one, and false when it appears only under that number.
			Assert.True(db.existSameContent("110105491231002", "身份证号", "J9-0002", "卷内目录"));
			Assert.False(db.existSameContent("110105491231002", "身份证号", "J9-0001", "卷内目录"));
		}

		[Theory]
		[InlineData("1101051949123100")]	// length
		[InlineData("11010519491231002A")]	// digits
		[InlineData("99010519491231002X")]	// region
		[InlineData("110105194913310021")]	// birth date
		[InlineData("110105194912310021")]	// check digit
		[InlineData("110105491331002")]	// 15 digits, birth date
		public void IdCardChecksRefuse(string id)
		{
			Assert.False(db.CheckIDCard(id));
		}

		[Fact]
		public void ChangeLogAndMarks()
		{
			// writeToChangeLog returns 1 for the logged change, which GetData then finds by its
			// juanID.
			Assert.Equal(1, db.writeToChangeLog(new C_Log { ChangeDateTime = "2021-03-05 10:00:00", ChangedContent = "题名", juanID = 9001, userID = 1 }));
			Assert.Equal("题名", db.GetData("修改情况", "juanID=9001").Single()["ChangedContent"]);
			// UpdateJuanBiaoShi given an ID adds one mark row for it.
			Assert.True(db.UpdateJuanBiaoShi(9001));
			Assert.Single(db.GetData("标识情况", "juanID=9001"));

			DataTable dt	= db.getJuanDataBy档号("J10-0001").Tables[0];
			dt.Rows.Add("J10-0001", 1, "", "甲", "题名", "20210305", "1/1", "", "", null, DateTime.Now, C_Config.appUserID);
			db.UpdateJuanByDataTable(dt, "J10-0001");
			// Given an archive number, the mark goes to the ID of that number's saved document
			// row.
			Assert.True(db.UpdateJuanBiaoShi("J10-0001"));
			Assert.Single(db.GetData("标识情况", "juanID=" + db.getJuanIDFromAid("J10-0001")[0]));
		}

		[Fact]
		public void ConnectionAndSettings()
		{
			// TestSqlConnection builds its connection from host, database, user and password and
			// reports whether it opened.
			Assert.True(db.TestSqlConnection("127.0.0.1", "getArchive", "sa", "sa"));
			var opened	= new MDBData(C_Config.conStr);
			// The constructor that takes a connection string leaves the connection open, and
			// Dispose is called afterwards to release it.
			Assert.Equal(ConnectionState.Open, opened.conn.State);
			opened.Dispose();
			Assert.Equal("/srv/getarchive/images", db.getImagePath());
		}

		[Fact]
		public void PensionImport()
		{
			var dt	= new DataTable();
			foreach (string c in new[] { "档号", "单位名称", "姓名", "身份证号", "业务类别" })
				dt.Columns.Add(c);
			dt.Rows.Add("J12-0001", "第一厂", "周八", "110105491231002", "退休");
			dt.Rows.Add("J12-0001", "第二厂", "吴九", "110105491231003", "调入");
			// The import takes a DataTable with these five columns, and the rows read back keep
			// their insertion order.
			Assert.True(db.inputExcelDataToDataBase(dt));
			Assert.Equal(new[] { "周八", "吴九" }, Column(db.getUtiDataBy档号("J12-0001"), "姓名"));
			// DeleteUtiDataBy档号 returns 1 although two rows shared the number, and no rows remain
			// afterwards.
			Assert.Equal(1, db.DeleteUtiDataBy档号("J12-0001"));
			Assert.Empty(db.getUtiDataBy档号("J12-0001").Rows);
		}
	}
}
