/*
 * Provides the application's data layer over a SQL Server archive database: login and logout,
 * departments and users, 案卷表 and 卷内目录 records, titles, change logs and Excel bulk import, plus
 * identity-number checks and a DES cipher for stored passwords. Most methods build their own
 * SqlConnection from C_Config.conStr, run one query or statement, close it, and report failure
 * through the return value (false, null, -1, 0 and the like) after writing to debug or console
 * output or showing a message box. Single-statement writes run inside a transaction that is
 * committed or rolled back, and edited DataTables are written back through SqlDataAdapter with
 * SqlCommandBuilder. SignIn fills the static C_Config session fields and SignOut resets them, and
 * several queries filter on C_Config.appUserID, so they depend on a successful SignIn. Passwords
 * pass through Enc before they are stored or compared and through Dnc when users are read back.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;

/// <summary>
/// MDBData 数据链接操作类
/// </summary>
namespace GenerateArchive
{
	/// <summary>
	/// The public conn field is set only by the string constructor and closed by Dispose; the other
	/// methods declare a local connection of the same name and never touch it. The public da and ds
	/// fields are reassigned by most query methods, so the DataSet a query returns also sits in ds
	/// until the next query replaces it.
	/// </summary>
	public class MDBData
	{
		private const string m_ProcdeleteTemptable	= "proc_del_temptable";
		private const string m_Prockpt_signin		= "proc_find_temptable";
		private const string m_PorcInserUser		= "proc_insert_用户";

		/// <summary>
		/// 与数据库的连接
		/// </summary>
		public SqlConnection		conn;

		/// <summary>
		/// 用于填充dataSet
		/// </summary>
		public SqlDataAdapter		da;
		/// <summary>
		/// 数据集
		/// </summary>
		public DataSet ds		= new DataSet();
		
		/// <summary>
		/// 构造函数
		/// </summary>
		public MDBData()
		{
			// Leaves conn null, so Dispose does nothing for instances built this way; the adapter
			// is only a placeholder that query methods replace.
			conn		= null;
			da			= new SqlDataAdapter();
		}

		/// <summary>
		/// 构造器2
		/// </summary>
		/// <param name="sqlStr">数据库链接字符串</param>
		public MDBData (string sqlStr)
		{
			conn = null;
			da = new SqlDataAdapter();
			// Connection failures only reach debug output: if the SqlConnection constructor
			// rejects the string, conn stays null; if Open fails, conn holds a connection that is
			// not open.
			try
			{
				conn = new SqlConnection(sqlStr);
				conn.Open();
			}
			catch (Exception ex)
			{
				Debug.WriteLine (ex.Message);
			}

		}

		/// <summary>
		/// 测试链接的数据库是否可用
		/// </summary>
		/// <param name="server">服务器</param>
		/// <param name="database">数据库</param>
		/// <param name="uid">用户名</param>
		/// <param name="pwd">密码</param>
		/// <returns>true：成功；false：失败</returns>
		public bool TestSqlConnection(string server, string database, string uid, string pwd)
		{
			bool bRet = false;
			// Opens and immediately closes a throwaway connection, so true means only that the
			// open succeeded; any failure is shown in a message box and gives false. The local
			// conn shadows the field, which is left untouched.
			SqlConnection conn	= new SqlConnection("server=" + server + ";" + "database=" + database + ";" + "uid=" + uid + ";" + "pwd=" + pwd);
			try
			{
				conn.Open ();
				conn.Close();
				bRet	= true;
			}
			catch (Exception ex)
			{
				MessageBox.Show (ex.Message);
			}
			return bRet;
		}

		/// <summary>
		/// 用户登陆数据库功能
		/// </summary>
		/// <param name="userName">用户名</param>
		/// <param name="Pwd">用户密码</param>
		/// <returns>是否成功登录</returns>
		public bool SignIn(string userName, string Pwd)
		{
			bool bRet			= false;
			// 用户表 holds the password as Enc ciphertext, so the typed password is encrypted first
			// and the query compares ciphertext with ciphertext.
			Pwd					= Enc (Pwd);
			SqlConnection conn	= new SqlConnection(C_Config.conStr);
			// Joins 部门表 to fetch the department name. Columns are read below by position: 0
			// rights, 1 login name, 2 account status, 3 user ID, 4 real name, 5 department name.
			string strSql		= "select a.功能权限,a.用户登录名, a.账户状态,a.用户ID,a.用户姓名,b.部门名称 from 用户表 a,部门表 b where b.部门ID=a.部门ID and a.用户登录名=@用户登录名 and a.用户密码=@用户密码";
			try
			{   
				conn.Open();
				SqlCommand oComm	= conn.CreateCommand();
				oComm.CommandText	= strSql;
				oComm.Parameters.AddWithValue ("@用户登录名", userName ?? "");
				oComm.Parameters.AddWithValue ("@用户密码", Pwd ?? "");
				SqlDataReader sReader= oComm.ExecuteReader();
				if (sReader.Read())
				{
					string sName	= sReader.GetValue(1).ToString();
					// Column 2 is cast straight to Boolean; a NULL status throws, which lands in
					// the catch and returns false.
					if (!(Boolean)sReader.GetValue(2))//如果账户状态为停用状态，这不执行任何操作
					{
						MessageBox.Show ("此帐号未被激活，无法登录系统！");
					}
					else
					{
						// The second check runs through SignIn(string) on its own connection while
						// this reader is still open, and fails when the stored procedure reports
						// the login as in use. Only when both the status and this check pass are
						// the C_Config session fields filled, which the user-filtered queries rely
						// on.
						if(SignIn(sName))
						{
							bRet				= true;
							C_Config.appUser	= sName;
							C_Config.appUserID	= (int)sReader.GetValue(3);
							C_Config.appRight	= sReader.GetValue(0).ToString();
							C_Config.appUserRealName	= sReader.GetValue(4).ToString();
							C_Config.appUserDeptment	= sReader.GetValue(5).ToString();
						}
						else
						{
							MessageBox.Show ("当前帐号正在使用，无法登录系统！");
						}
					}
				}
				else
				{
					// A failed match calls SignOut, which clears whatever C_Config.appUser held
					// before and resets the user ID to -1 and the rights to "0".
					SignOut();
					MessageBox.Show ("错误的帐号和密码！");
				}
				oComm.Dispose();
				conn.Close();
				sReader.Close();
				sReader.Dispose();
			}
			catch(Exception ex)
			{
				// Any database error here, including a status column that is not bit, returns
				// false without a message box, unlike the credential failures above.
				Debug.WriteLine (ex.Message);
				conn.Close();
				return false;
			}
			return bRet;
		}
		/// <summary>
		/// 用户退出数据库功能
		/// </summary>
		public void SignOut()
		{
			SqlCommand m_Cmd	= new SqlCommand ();

			SqlConnection conn	= new SqlConnection (C_Config.conStr);
			try
			{
				// Runs the stored procedure for the current C_Config.appUser; a failure is shown
				// in a message box but does not stop the reset below.
				m_Cmd	= GetCommand (conn,CommandType.StoredProcedure,m_ProcdeleteTemptable);
				SqlParameter p	= new SqlParameter ("@用户登录名",SqlDbType.NVarChar,255);
				p.Value			= C_Config.appUser;
				m_Cmd.Parameters.Add (p);

				conn.Open();
				m_Cmd.ExecuteNonQuery ();
				m_Cmd.Dispose ();
				conn.Close ();
			}
			catch(Exception ex)
			{
				string sErr	= "[SignOut]错误： "+ex.Message;
				MessageBox.Show (ex.Message);
			}
			// The session fields are reset whether or not the procedure ran: appUser becomes "-",
			// appUserID -1 and appRight "0"; appUserRealName and appUserDeptment keep their
			// previous values.
			C_Config.appUser	= "-";
			C_Config.appUserID	= -1;
			C_Config.appRight	= "0";
		}

		/// <summary>
		/// 用户登录数据库功能
		/// </summary>
		/// <param name="用户登录名"></param>
		/// <returns>是否登录成功</returns>
		public bool SignIn(string 用户登录名)
		{
			bool bRet			= false;
			SqlCommand m_Cmd	= new SqlCommand ();

			SqlConnection conn	= new SqlConnection (C_Config.conStr);
			try
			{
				// GetCommand only builds the command; the connection is opened afterwards, right
				// before execution, so output parameters are read only after ExecuteNonQuery has
				// filled them.
				m_Cmd		= GetCommand (conn,CommandType.StoredProcedure,m_Prockpt_signin);
				SqlParameter p	= new SqlParameter ("@用户登录名",SqlDbType.NVarChar,255);
				p.Value		= 用户登录名;
				m_Cmd.Parameters.Add (p);
				
				SqlParameter q	= new SqlParameter ("@re", SqlDbType.Int, 4);
				q.Direction		= ParameterDirection.Output;				
				m_Cmd.Parameters.Add(q);
				
				conn.Open ();
				
				m_Cmd.ExecuteNonQuery ();

				// Any @re other than "1" counts as success: an output left unset is DBNull, whose
				// ToString is the empty string, so it also yields true. An exception leaves bRet
				// false.
				bRet	= (q.Value.ToString()=="1"?false:true);

			}
			catch(Exception ex)
			{
				string sErr	= "[SignIn]错误： "+ex.Message;
				MessageBox.Show (ex.Message);
			}

			conn.Close ();
			m_Cmd.Dispose ();
			return bRet;
		}

		/// <summary>
		/// 返回SqlCommand
		/// </summary>
		/// <param name="activeConnection">数据库链接</param>
		/// <param name="commandType">命令类型</param>
		/// <param name="commandText">命令字符串</param>
		/// <returns>SqlCommand</returns>
		private static SqlCommand GetCommand (SqlConnection activeConnection, System.Data.CommandType commandType, string commandText)
		{
			// Returns a command that is bound to the given connection but not opened, with
			// C_Config.appCommandTimeOut as its timeout; opening the connection and disposing the
			// command fall to the caller.
			SqlCommand comm						= new SqlCommand ();

			comm.Connection						= activeConnection;
			comm.CommandType					= commandType;
			comm.CommandText					= commandText;
			comm.CommandTimeout					= C_Config.appCommandTimeOut;
			
			return comm;
		}

		/// <summary>
		/// 与数据库关闭链接
		/// </summary>
		public void Dispose()
		{
			// Affects only the connection opened by the string constructor. A second call does
			// nothing, because conn is set to null after it is closed.
			if (conn!=null)	
			{
				conn.Close();
				conn	= null;
			}
		}

		/// <summary>
		/// 根据条件查询数据库中的表
		/// </summary>
		/// <param name="strTName">数据名</param>
		/// <param name="strCond">条件</param>
		/// <returns>数据集列表</returns>
		public DataRow[] GetData (string strTName, string strCond)
		{	
			string	strTables;
			// strTName goes in as the table name and strCond as the WHERE clause, both as plain
			// text, so each must already be a valid SQL fragment. An empty condition selects the
			// whole table, and a null condition throws at the Length check.
			if (strCond.Length>0)
			{
				//根据条件查询数据表
				strTables = "select * from "+strTName+" where "+strCond;
			}
			else
			{
				//全部查询数据表
				strTables = "select * from "+strTName;
			}
			SqlConnection conn=new SqlConnection(C_Config.conStr);
			// The connection is opened before the try, so an open failure reaches the caller as an
			// exception, while a fill failure returns null.
			conn.Open ();
			da	= new SqlDataAdapter(strTables,conn);
			ds	= new DataSet();
			try
			{
				da.Fill (ds);
			}
			catch (Exception ex)
			{
				Debug.WriteLine(ex.Message);
				conn.Close ();
				return null;
			}
			conn.Close();
			// Select() with no filter returns every row of the first result table as an array, in
			// table order.
			return ds.Tables[0].Select();
		}

		///<summary>
		/// 根据条件查询卷内目录
		/// </summary>
		/// <param name="sqlStr">查询条件</param>
		/// <param name="fieldStr">列名，逗号隔开</param>
		/// <returns>查询得到的数据集</returns>
		public DataSet GetData1Search (string sqlStr,string fieldStr)
		{  
			SqlConnection conn	= new SqlConnection(C_Config.conStr);
			// fieldStr is the column list and sqlStr the condition, both inserted as text:
			// fieldStr "id,题名" with sqlStr "档号='A1'" gives select id,题名 from 卷内目录 where 档号='A1'.
			// On failure both the ds field and the return value become null.
			string strTables	= "select  " + fieldStr + " from 卷内目录 where " + sqlStr;
			conn.Open ();
			da	= new SqlDataAdapter(strTables,conn);
			ds	= new DataSet();
			try
			{
				da.Fill (ds);
			}
			catch(Exception ex)
			{
				ds	= null;
				Debug.WriteLine (ex.Message);
				conn.Close ();
				return null;
			}
			conn.Close ();
			return ds;
		}

		/// <summary>
		/// 更新部门表
		/// </summary>
		/// <param name="cd">部门类</param>
		/// <returns>true：成功；false：失败</returns>
		public bool UpdateDepartment(C_Deptment cd)
		{
			bool bResult			= true;
			// The department ID is concatenated as an int, and the name is passed as a parameter.
			// The result is true whenever the statement runs without error, even if no row has
			// that ID, because the affected-row count is ignored.
			string upstr			= "update 部门表 set 部门名称=@部门名称 where 部门ID=" + cd.部门ID.ToString();
			SqlConnection conn		= new SqlConnection (C_Config.conStr);
			// Open and BeginTransaction sit outside the try, here and in the other transactional
			// writers, so a connection failure throws to the caller instead of returning false.
			conn.Open ();
			SqlCommand comm			= new SqlCommand ();
			SqlTransaction myTrans	= conn.BeginTransaction();
			comm.Connection			= conn;
			comm.Transaction		= myTrans;
			comm.CommandText		= upstr;
			comm.Parameters.AddWithValue ("@部门名称", cd.部门名称 ?? "");
			try
			{
				comm.ExecuteNonQuery ();
				myTrans.Commit ();
				comm.Dispose ();
			}
			catch (Exception ee)
			{
				myTrans.Rollback();
				Console.WriteLine (ee);
				Console.WriteLine ("Sorry, 部门名称更新时出错.");
				conn.Close ();
				return false;
			}
			conn.Close ();
			return bResult;
		}
		/// <summary>
		/// 一个表示项目是否修改的过程，如果修改显示红“*”示
		/// </summary>
		/// <param name="juanID">项目序号</param>
		/// <returns>true：成功；false：失败</returns>
		public bool UpdateJuanBiaoShi(int juanID)
		{
			bool bResult			= true;
			// Each call inserts a new (juanID, 1) row into 标识情况. Nothing here looks for an
			// existing row, so repeated calls for the same juanID add repeated rows.
			string strInsert		= "insert into 标识情况(juanID,flag) values(" + juanID.ToString() + ",1)";
			
			SqlConnection conn		= new SqlConnection (C_Config.conStr);
			conn.Open ();
			SqlCommand comm			= new SqlCommand ();
			SqlTransaction myTrans	= conn.BeginTransaction();
			comm.Connection			= conn;
			comm.Transaction		= myTrans;
			comm.CommandText		= strInsert;
			
			try
			{
				comm.ExecuteNonQuery ();
				myTrans.Commit ();
				comm.Dispose ();
			}
			catch (Exception ee)
			{
				myTrans.Rollback();
				Console.WriteLine (ee);
				Console.WriteLine ("Sorry, 卷内目录标识设置时出错.");
				conn.Close ();
				return false;
			}
			conn.Close ();
			return bResult;
		}
		/// <summary>
		/// Marks each 卷内目录 record of a 档号: getJuanIDFromAid supplies the ids and one flag row is
		/// inserted per id. The &amp;= evaluates every insert, so one false result does not stop
		/// later ones. An exception, such as a failed open inside UpdateJuanBiaoShi(int), shows a
		/// message and returns false at once, leaving earlier inserts committed. A 档号 with no
		/// records returns true.
		/// </summary>
		public bool UpdateJuanBiaoShi(string aid)
		{
			bool bResult		= true;
			ArrayList arr		= getJuanIDFromAid(aid);
			for (int i=0;i<arr.Count;i++)
			{
				try
				{
					int iValue	= int.Parse(arr[i].ToString());
					bResult		&= UpdateJuanBiaoShi(iValue);
				}
				catch(Exception ex)
				{
					MessageBox.Show(ex.ToString());
					return false;
				}
			}
			return bResult;
		}

		//获取主键ID
		public ArrayList getJuanIDFromAid(string aid)
		{
			// Collects the int id of every 卷内目录 row with the given 档号, in reader order. On an
			// error the message is shown and the ids read so far are returned, so an empty list
			// means either no rows or a failure before the first one.
			ArrayList iLong			= new ArrayList ();
			SqlConnection conn		= new SqlConnection (C_Config.conStr);
			SqlCommand comm			= new SqlCommand ();
			string cmdstr			= "select id from 卷内目录  where 档号=@档号";
			
			SqlDataReader reader	= null;

			try
			{
				conn.Open ();
				comm		= new SqlCommand (cmdstr,conn);
				comm.Parameters.AddWithValue ("@档号", aid ?? "");
				// DoEvents lets the UI handle pending messages before the blocking query starts.
				Application.DoEvents ();
				reader		= comm.ExecuteReader();
				
				while (reader.Read())
				{
					iLong.Add ((int)reader.GetValue(0));
				}
				comm.Dispose ();
				conn.Close ();
				reader.Close ();
				reader.Dispose ();
			}
			catch (Exception ee)
			{
				string sErr	= "[getJuanIDFromAid]错误： "+ee.Message;
				MessageBox.Show (ee.Message);
			}
			return iLong;
		}
		
		/// <summary>
		/// 插入一个部门名称
		/// </summary>
		/// <param name="cd">部门类</param>
		/// <returns>true： 成功；false： 失败</returns>
		public bool InsertDepartment(C_Deptment cd)
		{
			bool bResult			= true;
			// Only the name is inserted and the ID is left to the database. Returns true after
			// commit and false after rollback.
			string strInsert		= "insert 部门表(部门名称) values(@部门名称)";
			
			SqlConnection conn		= new SqlConnection (C_Config.conStr);
			SqlCommand comm			= new SqlCommand ();
			conn.Open ();
			SqlTransaction myTrans	= conn.BeginTransaction();
			comm.Connection			= conn;
			comm.Transaction		= myTrans;
			comm.CommandText		= strInsert;
			comm.Parameters.AddWithValue ("@部门名称", cd.部门名称 ?? "");
			
			try
			{
				comm.ExecuteNonQuery ();
				myTrans.Commit ();
				comm.Dispose ();
			}
			catch (Exception ee)
			{
				myTrans.Rollback();
				Console.WriteLine (ee);
				Console.WriteLine ("Sorry, 新增部门名称时出错.");
				conn.Close ();
				return false;
			}
			conn.Close ();
			return bResult;
		}
		
		/// <summary>
		///  更新要素表
		/// </summary>
		/// <param name="dt">指定的要素表</param>
		/// <returns>true: 成功；false：失败</returns>
		public bool UpdateKeyByDataTable(DataTable dt)
		{
			// SqlCommandBuilder derives insert, update and delete commands from the select on
			// 文书案卷目录, which needs the select to return a primary key for updates and deletes.
			// da.Update then applies each added, modified or deleted row of dt, opening and
			// closing the connection itself. Under the builder's default conflict option, an
			// update or delete that matches no row throws a concurrency exception, which is caught
			// and returned as false.
			try
			{   
				SqlConnection conn	= new SqlConnection(C_Config.conStr);
				SqlDataAdapter da	= new SqlDataAdapter();
				SqlCommand cmds		= new SqlCommand ("select * from 文书案卷目录",conn);
				da.SelectCommand	= cmds;
				SqlCommandBuilder cb= new SqlCommandBuilder(da);
				da.Update (dt);
				return true;
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.ToString());
				return false;
			}
		}

		/// <summary>
		/// 删除要素表中的指定记录
		/// </summary>
		/// <param name="aid">档号</param>
		/// <returns></returns>
		public int DeleteKeyBy档号 (string aid)
		{
			// Deletes from 要素表, not from 文书案卷目录, the table UpdateKeyByDataTable writes. Returns 1
			// after commit and -1 after rollback, whatever number of rows was removed.
			int iD				= 1;
			SqlConnection conn	= new SqlConnection (C_Config.conStr);
			
			SqlCommand comm		= new SqlCommand ();
			string upstr		= "delete from 要素表 where 档号=@档号";
			comm				= new SqlCommand ();
			conn.Open ();
			SqlTransaction myTrans	= conn.BeginTransaction();
			comm.Connection			= conn;
			comm.Transaction		= myTrans;
			comm.CommandText		= upstr;
			comm.Parameters.AddWithValue ("@档号", aid ?? "");
			try
			{
				comm.ExecuteNonQuery ();
				myTrans.Commit ();
				comm.Dispose ();
			}
			catch (Exception ee)
			{
				myTrans.Rollback();
				Console.WriteLine (ee);
				
				Console.WriteLine ("Sorry, 要素表 can not be delete.");
				conn.Close ();
				return (-1);
			}
			conn.Close ();
			return iD;
		}

		/// <summary>
		/// 插入修改日志表
		/// </summary>
		/// <param name="cLog">修改日志类</param>
		/// <returns>大于等于1：成功；小于等于0：失败</returns>
		public int writeToChangeLog(C_Log cLog)
		{
			int iD					= 1;
			// juanID and userID are concatenated into the SQL, while the time and content are
			// parameters; a null content is sent as an empty string. Returns 1 or -1 like the
			// other single-statement writers.
			string strInsert		= "insert 修改情况(ChangeDateTime,ChangedContent,juanID,userID) values(@ChangeDateTime,@ChangedContent," +cLog.juanID.ToString()  + "," + cLog.userID.ToString() +")";
			
			SqlConnection conn		= new SqlConnection (C_Config.conStr);
			SqlCommand comm			= new SqlCommand ();
			conn.Open ();
			SqlTransaction myTrans	= conn.BeginTransaction();
			comm.Connection			= conn;
			comm.Transaction		= myTrans;
			comm.CommandText		= strInsert;
			comm.Parameters.AddWithValue ("@ChangeDateTime", (object)cLog.ChangeDateTime ?? "");
			comm.Parameters.AddWithValue ("@ChangedContent", (object)cLog.ChangedContent ?? "");
			
			try
			{
				comm.ExecuteNonQuery ();
				myTrans.Commit ();
				comm.Dispose ();
			}
			catch (Exception ee)
			{
				myTrans.Rollback();
				Console.WriteLine (ee);
				Console.WriteLine ("Sorry, 新增修改情况时出错.");
				conn.Close ();
				return (-1);
			}
			conn.Close ();
			return iD;
		}
		/// <summary>
		/// Loads the 卷内目录 row with this id into a new DataSet, the same query
		/// getAllJuanDataFromID(int) runs; returns null if the fill fails.
		/// </summary>
		public DataSet GetJuanDataFromID (int id)
		{  
			SqlConnection conn	= new SqlConnection(C_Config.conStr);
			string strTables	= "select * from 卷内目录 where id=" + id.ToString();
			
			conn.Open ();
			da	= new SqlDataAdapter(strTables,conn);
			ds	= new DataSet();
			try
			{
				da.Fill (ds);
			}
			catch(Exception ex)
			{
				ds	= null;
				Debug.WriteLine (ex.Message);
				conn.Close ();
				return null;
			}
			conn.Close ();
			return ds;
		}
		/// <summary>
		/// 将题名数据更新为给定的数据
		/// </summary>
		/// <param name="dt">重新给定的题名集合</param>
		/// <returns>true: 更新成功；   false:更新失败</returns>
		public bool UpdateTitleByDataTable(DataTable dt)
		{
			try
			{   
				SqlConnection conn	= new SqlConnection(C_Config.conStr);
				SqlDataAdapter da	= new SqlDataAdapter();
				// Same adapter pattern as UpdateKeyByDataTable, applied to 题名利用数据; each row of dt
				// is written according to its RowState.
				SqlCommand cmds		= new SqlCommand ("select * from 题名利用数据",conn);
				da.SelectCommand	= cmds;
				SqlCommandBuilder cb= new SqlCommandBuilder(da);
				da.Update (dt);
				return true;
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.ToString());
				return false;
			}
		}
		/// <summary>
		/// 删除题名
		/// </summary>
		/// <returns>int:  成功;  -1：失败</returns>
		public int DeleteAllTitle ()
		{
			int iD				= 1;
			SqlConnection conn	= new SqlConnection (C_Config.conStr);
			
			SqlCommand comm		= new SqlCommand ();
			// The statement has no WHERE clause, so every row of 题名利用数据 is removed.
			string upstr		= "delete from 题名利用数据 ";
			comm				= new SqlCommand ();
			conn.Open ();
			SqlTransaction myTrans	= conn.BeginTransaction();
			comm.Connection			= conn;
			comm.Transaction		= myTrans;
			comm.CommandText		= upstr;
			try
			{
				comm.ExecuteNonQuery ();
				myTrans.Commit ();
				comm.Dispose ();
			}
			catch (Exception ee)
			{
				myTrans.Rollback();
				Console.WriteLine (ee);
				
				Console.WriteLine ("Sorry, 题名 can not be delete.");
				conn.Close ();
				return (-1);
			}
			conn.Close ();
			return iD;
		}
		/// <summary>
		/// 获取题名相关集合
		/// </summary>
		/// <returns>题名相关的集合</returns>
		public DataSet GetTitleData ()
		{  
			SqlConnection conn	= new SqlConnection(C_Config.conStr);
			// Rows come back sorted by 顺序号, the order number that InsertTitle writes.
			string strTables	= "select * from 题名利用数据 order by 顺序号";
			
			conn.Open ();
			da	= new SqlDataAdapter(strTables,conn);
			ds	= new DataSet();
			try
			{
				da.Fill (ds);
			}
			catch(Exception ex)
			{
				ds	= null;
				Debug.WriteLine (ex.Message);
				conn.Close ();
				return null;
			}
			conn.Close ();
			return ds;
		}
		/// <summary>
		/// 插入题名
		/// </summary>
		/// <param name="title"></param>
		/// <returns></returns>
		public int InsertTitle(int sxh,string title)
		{
			// Return codes: 1 inserted, -1 insert failed, -2 title already present. The duplicate
			// test relies on getIDfromTitle, which returns 0 when the lookup fails; 0 is not
			// greater than 0, so a failed lookup lets the insert go ahead.
			int iD					= 1;
			//表示已经存在
			if (getIDfromTitle (title)>0)
			{
				iD	= -2;
				return iD;
			}
			// The order number is concatenated as an int, and the title is passed as a parameter.
			string strInsert		= "insert 题名利用数据(顺序号,题名) values("+sxh.ToString () +",@题名)";

			SqlConnection conn		= new SqlConnection (C_Config.conStr);
			SqlCommand comm			= new SqlCommand ();
			conn.Open ();
			SqlTransaction myTrans	= conn.BeginTransaction();
			comm.Connection		= conn;
			comm.Transaction	= myTrans;
			comm.CommandText	= strInsert;
			comm.Parameters.AddWithValue ("@题名", title ?? "");
			
			try
			{
				comm.ExecuteNonQuery ();
				myTrans.Commit ();
				comm.Dispose ();
			}
			catch (Exception ee)
			{
				myTrans.Rollback();
				Console.WriteLine (ee);
				Console.WriteLine ("Sorry, 新增题名时出错.");
				conn.Close ();
				return -1;
			}
			conn.Close ();
			return iD;
		}
		/// <summary>
		/// 获取字符串对应的ID号
		/// </summary>
		/// <param name="title"></param>
		/// <returns>主键：大于0：成功；=0：失败</returns>
		public int getIDfromTitle(string title)
		{
			// Returns the id of the first row whose 题名 equals the text, -1 when no row matches and
			// 0 when the query fails; a title stored under id 7 returns 7. The id is cast straight
			// to int, so the column must be int.
			int iReturn				= 0;

			Application.DoEvents ();
			SqlConnection conn		= new SqlConnection (C_Config.conStr);
			SqlCommand comm			= new SqlCommand ();
			string cmdstr			= "select id from 题名利用数据 where  题名=@题名";
			int iID					= 0;
			
			SqlDataReader reader	= null;

			try
			{
				conn.Open ();
				comm		= new SqlCommand (cmdstr,conn);
				comm.Parameters.AddWithValue ("@题名", title ?? "");
				reader		= comm.ExecuteReader();
				
				if (reader.Read())
				{
					
					iID		= (int)reader.GetValue(0);
					iReturn	= iID;
				}
				else
				{
					iReturn	= -1;
				}
			}
			catch (Exception ee)
			{
				Console.WriteLine (ee);
				iReturn		= 0;
			}
			
			conn.Close ();
			comm.Dispose ();
			if (reader!=null) reader.Dispose ();
			return iReturn;
		}

		/// <summary>
		/// 更新题名
		/// </summary>
		/// <param name="id">更新记录对应的ID号</param>
		/// <param name="title">新名</param>
		/// <returns>大于等于1：成功；小于等于0：失败</returns>
		public int UpdateTitle (int id,string title)
		{
			int iD				= 1;
			SqlConnection conn	= new SqlConnection (C_Config.conStr);
			SqlCommand comm		= new SqlCommand ();
			// The id is concatenated and the title is a parameter; an id that matches no row still
			// returns 1.
			string upstr		= "update 题名利用数据 set 题名=@题名 where id="+id.ToString ();
			comm				= new SqlCommand ();
			//开始更新
			conn.Open ();
			SqlTransaction myTrans	= conn.BeginTransaction();
			comm.Connection			= conn;
			comm.Transaction		= myTrans;
			comm.CommandText		= upstr;
			comm.Parameters.AddWithValue ("@题名", title ?? "");
			try
			{
				comm.ExecuteNonQuery ();
				myTrans.Commit ();
				comm.Dispose ();
			}
			catch (Exception ee)
			{
				myTrans.Rollback();
				Console.WriteLine (ee);
				
				Console.WriteLine ("Sorry, 题名  can not be update.");
				conn.Close ();
				return (-1);
			}
			conn.Close ();
			return iD;
		}


		/// <summary>
		/// 删除题名记录
		/// </summary>
		/// <param name="intID">题名对应的记录ID号</param>
		/// <returns>大于等于1：成功；小于等于0：失败</returns>
		public int   DeleteTitle(int intID)
		{
			int iD				= 1;
			SqlConnection conn	= new SqlConnection (C_Config.conStr);
			
			SqlCommand comm		= new SqlCommand ();
			// Removes one 题名利用数据 row by id; 1 after commit, -1 after rollback.
			string upstr		= "delete from 题名利用数据 where id=" + intID.ToString ();
			comm				= new SqlCommand ();
			conn.Open ();
			SqlTransaction myTrans	= conn.BeginTransaction();
			comm.Connection			= conn;
			comm.Transaction		= myTrans;
			comm.CommandText		= upstr;
			try
			{
				comm.ExecuteNonQuery ();
				myTrans.Commit ();
				comm.Dispose ();
			}
			catch (Exception ee)
			{
				myTrans.Rollback();
				Console.WriteLine (ee);
				
				Console.WriteLine ("Sorry, 题名 can not be delete.");
				conn.Close ();
				return (-1);
			}
			conn.Close ();
			return iD;
		}
		/// <summary>
		/// 获取卷内目录的集合
		/// </summary>
		/// <param name="sqlStr">查询条件语句</param>
		/// <returns>卷内目录的集合</returns>
		public DataSet GetJuanData (string sqlStr)
		{  
			SqlConnection conn	= new SqlConnection(C_Config.conStr);
			// sqlStr is used as the whole query text, so the caller supplies the table, the
			// columns and any condition.
			string strTables	= sqlStr;
			
			conn.Open ();
			da	= new SqlDataAdapter(strTables,conn);
			ds	= new DataSet();
			try
			{
				da.Fill (ds);
			}
			catch(Exception ex)
			{
				ds	= null;
				Debug.WriteLine (ex.Message);
				conn.Close ();
				return null;
			}
			conn.Close ();
			return ds;
		}

		/// <summary>
		/// 获取部门表中的记录集
		/// </summary>
		/// <returns>数组形式的结果集</returns>
		public ArrayList  GetAllDepartments ()
		{
			ArrayList arrDatas		= new ArrayList ();
			SqlConnection conn		= new SqlConnection(C_Config.conStr);
			SqlCommand comm			= new SqlCommand ();
			// Columns are read by position from select *: 0 must be the int department ID and 1
			// the name. On an error the message is shown and the departments read so far are
			// returned.
			string cmdstr			= "select * from 部门表 order by 部门ID ";
			SqlDataReader reader	= null;
			
			try
			{
				conn.Open ();
				comm	= new SqlCommand  (cmdstr,conn);
				Application.DoEvents ();
				reader	= comm.ExecuteReader();
				
				//从数据库中获取
				while (reader.Read())
				{
					C_Deptment cd	= new C_Deptment();
					cd.部门ID		= (int)reader.GetValue(0);
					cd.部门名称	= reader.GetValue(1).ToString();
					arrDatas.Add (cd);
					cd		= null;
				}
				comm.Dispose ();
				conn.Close ();
				reader.Close ();
				reader.Dispose ();
			}
			catch (Exception ee)
			{
				string sErr	= "[GetAllDepartments]错误： "+ee.Message;
				MessageBox.Show (ee.Message);
			}
			return arrDatas;
		}
		/// <summary>
		/// 根据部门ID获取对应的所有用户
		/// </summary>
		/// <param name="部门ID"></param>
		/// <returns></returns>
		public ArrayList  GetUsersBy部门ID (int 部门ID)
		{
			ArrayList arrDatas		= new ArrayList ();
			SqlConnection conn		= new SqlConnection(C_Config.conStr);
			SqlCommand comm			= new SqlCommand ();
			// Columns are read by position from select *: 0 user ID, 1 login name, 2 real name, 3
			// stored password, 4 rights, 5 active flag, 6 department ID.
			string cmdstr			= "select * from 用户表 where 部门ID= "+ 部门ID.ToString() +" order by 用户ID ";
			SqlDataReader reader	= null;
			
			try
			{
				conn.Open ();
				comm	= new SqlCommand (cmdstr,conn);
				Application.DoEvents ();
				reader	= comm.ExecuteReader();
				
				//从数据库中获取
				while (reader.Read())
				{
					C_User  cd	= new C_User();
					cd.用户ID		= (int)reader.GetValue(0);
					cd.用户登录名	= reader.GetValue(1).ToString();
					cd.用户姓名	= reader.GetValue(2).ToString();
					// The stored password is hex ciphertext from Enc, and Dnc turns it back into
					// plain text. An empty stored value stays empty; a value that is not valid
					// ciphertext throws, ending the loop with a message and the users read so far.
					cd.用户密码        = Dnc (reader.GetValue(3).ToString() );
					cd.功能权限	= reader.GetValue(4).ToString();;
					cd.激活		= (bool)reader.GetValue(5);
					cd.部门ID		= (int)reader.GetValue(6);
					arrDatas.Add (cd);
					cd		= null;
				}
				comm.Dispose ();
				conn.Close ();
				reader.Close ();
				reader.Dispose ();
			}
			catch (Exception ee)
			{
				string sErr	= "[GetAllDepartments]错误： "+ee.Message;
				MessageBox.Show (ee.Message);
			}
			return arrDatas;
		}

		/// <summary>
		/// 获取一个配置的文件路径
		/// </summary>
		/// <returns></returns>
		public string getImagePath()
		{
			string imagePath		= string.Empty;
			Application.DoEvents ();
			SqlConnection conn		= new SqlConnection (C_Config.conStr);
			SqlCommand comm			= new SqlCommand ();
			// Takes 图像路径 from the first row of 参数表. With no row, a NULL value or an error, the
			// result is the empty string.
			string cmdstr			= "select 图像路径 from 参数表";
			int iID					= 0;
			
			SqlDataReader reader	= null;
			
			try
			{
				conn.Open ();
				comm		= new SqlCommand (cmdstr,conn);
				reader		= comm.ExecuteReader();
				
				if (reader.Read())
				{
					imagePath	= reader.GetValue(0).ToString();;
				}
			}
			catch (Exception ee)
			{
				Console.WriteLine (ee);
			}
			
			conn.Close ();
			comm.Dispose ();
			if (reader!=null) reader.Dispose ();
			return imagePath;
		}
		/// <summary>
		/// Finds a 卷内目录 id by 档号, 题名 and 卷内序号, the last taken from juan.顺序号. Returns the first
		/// matching id, -1 when nothing matches and 0 when the query fails, the same codes as
		/// getIDfromTitle.
		/// </summary>
		public int getIDfromJuan(C_Juan juan)
		{
			int iReturn				= 0;

			Application.DoEvents ();
			SqlConnection conn		= new SqlConnection (C_Config.conStr);
			SqlCommand comm			= new SqlCommand ();
			string cmdstr			= "select id from 卷内目录 where 档号=@档号 and  题名=@题名 and 卷内序号=@卷内序号";
			int iID					= 0;
			
			SqlDataReader reader	= null;

			try
			{
				conn.Open ();
				comm		= new SqlCommand (cmdstr,conn);
				comm.Parameters.AddWithValue ("@档号", (object)juan.档号 ?? "");
				comm.Parameters.AddWithValue ("@题名", (object)juan.题名 ?? "");
				comm.Parameters.AddWithValue ("@卷内序号", (object)juan.顺序号 ?? "");
				reader		= comm.ExecuteReader();
				
				if (reader.Read())
				{
					
					iID		= (int)reader.GetValue(0);
					iReturn	= iID;
				}
				else
				{
					iReturn	= -1;
				}
			}
			catch (Exception ee)
			{
				Console.WriteLine (ee);
				iReturn		= 0;
			}
			
			conn.Close ();
			comm.Dispose ();
			if (reader!=null) reader.Dispose ();
			return iReturn;
		}
		/// <summary>
		/// 根据部门ID获取部门名称
		/// </summary>
		/// <param name="deptID">部门ID</param>
		/// <returns> C_Deptment </returns>
		public C_Deptment GetDepartmentByID (int deptID)
		{
			// The result is never null: when the ID is not found or the query fails, the
			// C_Deptment comes back as freshly constructed.
			C_Deptment cd			= new C_Deptment ();
			Application.DoEvents ();
			SqlConnection conn		= new SqlConnection (C_Config.conStr);
			SqlCommand comm			= new SqlCommand ();
			string cmdstr			= "select * from 部门表  where 部门ID=" +deptID.ToString();
			
			SqlDataReader reader	= null;
			
			try
			{
				conn.Open ();
				comm		= new SqlCommand (cmdstr,conn);
				reader		= comm.ExecuteReader();
				
				if (reader.Read())
				{
					cd.部门ID		= (int)reader.GetValue(0); 
					cd.部门名称 = reader.GetValue(1).ToString(); 
				}
			}
			catch (Exception ee)
			{
				Console.WriteLine (ee);
			}
			conn.Close ();
			comm.Dispose ();
			if (reader!=null) reader.Dispose ();
			return cd;
		}
		/// <summary>
		/// 根据用户ID获取用户
		/// </summary>
		/// <param name="userID">用户ID</param>
		/// <returns> C_User </returns>
		public C_User GetUserByID (int userID)
		{
			// Uses the same column positions as GetUsersBy部门ID and decrypts the password with Dnc.
			// When no row matches or reading fails, the C_User comes back as constructed, or
			// partly filled if a later cast threw; 用户ID is set from the argument only on a match.
			C_User cUser			= new C_User ();
			Application.DoEvents ();
			SqlConnection conn		= new SqlConnection (C_Config.conStr);
			SqlCommand comm			= new SqlCommand ();
			string cmdstr			= "select * from 用户表  where 用户ID=" +userID.ToString();
			
			SqlDataReader reader	= null;
			
			try
			{
				conn.Open ();
				comm		= new SqlCommand (cmdstr,conn);
				reader		= comm.ExecuteReader();
				
				if (reader.Read())
				{
					cUser.用户ID			= userID;
					cUser.用户登录名		= reader.GetValue(1).ToString();
					cUser.用户姓名		= reader.GetValue(2).ToString(); 
					cUser.用户密码            = Dnc (reader.GetValue(3).ToString() );
					cUser.功能权限			= reader.GetValue(4).ToString(); 
					cUser.激活			= (bool)reader.GetValue(5);
					cUser.部门ID			= (int)reader.GetValue(6); 
				}
			}
			catch (Exception ee)
			{
				Console.WriteLine (ee);
			}
			conn.Close ();
			comm.Dispose ();
			if (reader!=null) reader.Close ();
			if (reader!=null) reader.Dispose ();
			return cUser;
		}
		/// <summary>
		/// 强制用户下线
		/// </summary>
		/// <param name="用户登录名"></param>
		public void KickOut(string 用户登录名)
		{
			SqlConnection conn	= new SqlConnection (C_Config.conStr);
			SqlCommand m_Cmd	= new SqlCommand ();
			
			try
			{
				// Runs the same stored procedure as SignOut, but for the given login name and
				// without touching the C_Config session fields, so the current session stays as it
				// is.
				m_Cmd				= GetCommand (conn,CommandType.StoredProcedure,m_ProcdeleteTemptable);
				SqlParameter param	= new SqlParameter ("@用户登录名",SqlDbType.NVarChar,255);
				param.Value			= 用户登录名;
				m_Cmd.Parameters.Add (param);
				
				conn.Open();
				m_Cmd.ExecuteNonQuery ();
				m_Cmd.Dispose ();
				conn.Close ();
			}
			catch(Exception ex)
			{
				string sErr	= "[KickOut]错误： "+ex.Message;
				MessageBox.Show (ex.Message);
			}
		}
		/// <summary>
		/// 根据用户表序号删除某一用户
		/// </summary>
		/// <param name="intID"></param>
		/// <returns></returns>
		public int DeleteUserOption (int intID)
		{
			int iD				= 1;
			SqlConnection conn	= new SqlConnection (C_Config.conStr);
			
			SqlCommand comm		= new SqlCommand ();
			// Removes the 用户表 row with this 用户ID; 1 after commit, -1 after rollback.
			string upstr		= "delete from 用户表 where 用户ID=" + intID.ToString ();
			comm				= new SqlCommand ();
			conn.Open ();
			SqlTransaction myTrans	= conn.BeginTransaction();
			comm.Connection			= conn;
			comm.Transaction		= myTrans;
			comm.CommandText		= upstr;
			try
			{
				comm.ExecuteNonQuery ();
				myTrans.Commit ();
				comm.Dispose ();
			}
			catch (Exception ee)
			{
				myTrans.Rollback();
				Console.WriteLine (ee);
				
				Console.WriteLine ("Sorry, 用户表 can not be delete.");
				conn.Close ();
				return (-1);
			}
			conn.Close ();
			return iD;
		}

		/// <summary>
		/// 通过卷内目录中IDdelete功能
		/// </summary>
		/// <param name="intID">要删除的ID号录</param>
		/// <returns>(0表示成功；-1：删除卷内目录出错；-2：删除完成情况出错)</returns>
		public int deleteJuanData(int intID)
		{
			// Unlike the other deletes, success returns 0. The 卷内目录 row is committed in its own
			// transaction before 完成情况 is touched, so -2 means the record is gone but its 完成情况 rows
			// remain.
			int iD				= 0;
			SqlConnection conn	= new SqlConnection (C_Config.conStr);
			
			SqlCommand comm		= new SqlCommand ();
			string upstr		= "delete from 卷内目录 where id=" + intID.ToString ();
			comm				= new SqlCommand ();
			conn.Open ();
			SqlTransaction myTrans	= conn.BeginTransaction();
			comm.Connection			= conn;
			comm.Transaction		= myTrans;
			comm.CommandText		= upstr;
			try
			{
				//删除卷内目录
				comm.ExecuteNonQuery ();
				myTrans.Commit ();
				comm.Dispose ();
			}
			catch (Exception ee)
			{
				myTrans.Rollback();
				Console.WriteLine (ee);
				
				Console.WriteLine ("Sorry, 卷内目录 can not be delete.");
				conn.Close ();
				return (-1);
			}
			//删除完成情况表，失败返回-2
			SqlTransaction myTrans2	= conn.BeginTransaction();
			try
			{
				upstr	= "delete from  完成情况 where juanID=" + intID.ToString ();
				comm	= new SqlCommand ();
				comm.Connection			= conn;
				comm.Transaction		= myTrans2;
				comm.CommandText		= upstr;
				comm.ExecuteNonQuery ();
				myTrans2.Commit ();
				comm.Dispose ();
			}
			catch (Exception ee)
			{
				myTrans2.Rollback();
				Console.WriteLine (ee);
				
				Console.WriteLine ("Sorry, 完成情况 can not be delete.");
				iD	= -2;
			}
			conn.Close ();
			return iD	;
		}
		
		/// <summary>
		/// 通过案卷记录表的档号删除记录功能
		/// </summary>
		/// <param name="aid">档号</param>
		/// <returns></returns>
		public int DeleteAnBy档号 (string aid)
		{
			int iD				= 1;
			SqlConnection conn	= new SqlConnection (C_Config.conStr);

			SqlCommand comm		= new SqlCommand ();
			// Both deletes run as one batch inside one transaction, so the 案卷表 row and its 卷内目录
			// rows are removed together or not at all; the single @档号 parameter serves both
			// statements.
			string upstr		= "delete from 案卷表 where 档号=@档号;  delete from 卷内目录 where 档号=@档号 " ;
			comm				= new SqlCommand ();
			conn.Open ();
			SqlTransaction myTrans	= conn.BeginTransaction();
			comm.Connection			= conn;
			comm.Transaction		= myTrans;
			comm.CommandText		= upstr;
			comm.Parameters.AddWithValue ("@档号", aid ?? "");
			try
			{
				comm.ExecuteNonQuery ();
				myTrans.Commit ();
				comm.Dispose ();
			}
			catch (Exception ee)
			{
				myTrans.Rollback();
				Console.WriteLine (ee);
				
				Console.WriteLine ("Sorry, 案卷表 can not be delete.");
				conn.Close ();
				return (-1);
			}
			conn.Close ();
			return iD	;
		}

		/// <summary>
		/// 根据数据更新案卷表
		/// </summary>
		/// <param name="dt">数据集</param>
		/// <param name="aid">档号</param>
		/// <returns>true:  成功;  false: 失败</returns>
		public bool UpdateAnByDataTable(DataTable dt,string aid)
		{
			try
			{   
				SqlConnection conn	= new SqlConnection(C_Config.conStr);
				SqlDataAdapter da	= new SqlDataAdapter();
				// The select tells the command builder the table's columns and key; the rows
				// actually written come from dt.
				SqlCommand cmds		= new SqlCommand ("select * from 案卷表 where 档号=@档号",conn );
				cmds.Parameters.AddWithValue ("@档号", aid ?? "");
				da.SelectCommand	= cmds;
				SqlCommandBuilder cb= new SqlCommandBuilder(da);
				// OverwriteChanges makes the generated update and delete match on the key alone,
				// so rows changed by someone else are overwritten instead of raising a concurrency
				// error; SetAllValues makes the update write every column, not only the changed
				// ones.
				cb.ConflictOption	= ConflictOption.OverwriteChanges;
				cb.SetAllValues		= true;

				da.Update (dt);
				da.Dispose ();
				return true;
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.ToString());
				return false;
			}
		}

		/// <summary>
		/// 根据档号删除卷内目录
		/// </summary>
		/// <param name="aid">档号</param>
		/// <returns></returns>
		public int DeleteJuanBy档号(string aid)
		{
			int iD				= 1;
			SqlConnection conn	= new SqlConnection (C_Config.conStr);
			
			SqlCommand comm		= new SqlCommand ();
			// Removes every 卷内目录 row of the 档号 in one transaction; unlike deleteJuanData, 完成情况
			// rows are not touched.
			string upstr		= "delete from 卷内目录 where 档号=@档号" ;
			comm				= new SqlCommand ();
			conn.Open ();
			SqlTransaction myTrans	= conn.BeginTransaction();
			comm.Connection			= conn;
			comm.Transaction		= myTrans;
			comm.CommandText		= upstr;
			comm.Parameters.AddWithValue ("@档号", aid ?? "");
			try
			{
				comm.ExecuteNonQuery ();
				myTrans.Commit ();
				comm.Dispose ();
			}
			catch (Exception ee)
			{
				myTrans.Rollback();
				Console.WriteLine (ee);
				
				Console.WriteLine ("Sorry, 卷内目录 can not be delete.");
				conn.Close ();
				return (-1);
			}
			conn.Close ();
			return iD	;
		}

		/// <summary>
		/// 根据用户ID对用户信息进行更新
		/// </summary>
		/// <param name="cUser"></param>
		/// <returns></returns>
		public int UpdateUser (C_User cUser)
		{
			int iD				= 1;
			SqlConnection conn	= new SqlConnection (C_Config.conStr);
			
			SqlCommand comm		= new SqlCommand ();
			string upstr		= "update 用户表 set 用户姓名=@用户姓名";
			upstr				+= ",用户密码=@用户密码";
			upstr				+= ",功能权限=@功能权限,";
			upstr				+= "部门ID=" + cUser.部门ID.ToString () + ",";
			// 部门ID, the active flag and 用户ID are concatenated, and the other values are
			// parameters. cUser.激活 is written as its ToString text, True or False, inside quotes,
			// and the server converts it to the column's type. The login name is never changed
			// here.
			upstr				+= "账户状态='" + cUser.激活.ToString ();
			upstr				+= "' where 用户ID=" + cUser.用户ID.ToString();
			comm				= new SqlCommand ();
			conn.Open ();
			SqlTransaction myTrans	= conn.BeginTransaction();
			comm.Connection			= conn;
			comm.Transaction		= myTrans;
			comm.CommandText		= upstr;
			comm.Parameters.AddWithValue ("@用户姓名", cUser.用户姓名 ?? "");
			// Enc expects the plain-text password, as GetUserByID and GetUsersBy部门ID return it,
			// and stores the ciphertext; an empty password stays empty. An already encrypted value
			// passed in would be encrypted a second time.
			comm.Parameters.AddWithValue ("@用户密码", Enc(cUser.用户密码) ?? "");
			comm.Parameters.AddWithValue ("@功能权限", cUser.功能权限 ?? "");
			try
			{
				//更新用户表
				comm.ExecuteNonQuery ();
				myTrans.Commit ();
				comm.Dispose ();
			}
			catch (Exception ee)
			{
				myTrans.Rollback();
				Console.WriteLine (ee);
				
				Console.WriteLine ("Sorry, 用户表 can not be update.");
				conn.Close ();
				return (-1);
			}
			conn.Close ();
			return iD;
		}
		

		
		/// <summary>
		///  获取数据库中的的记录数
		/// </summary>
		/// <param name="sqlStr"></param>
		/// <returns></returns>
		public int countJuanData (string sqlStr)
		{
			// Runs the caller's query and casts the first column of the first row to int, which
			// suits a select count(*) query; a value of another type, such as bigint, throws and
			// is reported as 0. No row gives -1, and a real count of zero and an error both give
			// 0.
			int re			= 0;
			int iTemp		= 0;
			SqlConnection conn		= new SqlConnection(C_Config.conStr);
			SqlCommand comm			= new SqlCommand ();
			string cmdstr			= sqlStr;
			SqlDataReader reader	= null;
			
			try
			{
				conn.Open ();
				comm			= new SqlCommand  (cmdstr,conn);
				reader	= comm.ExecuteReader();
				
				//从数据库中获取
				if (reader.Read())
				{
					iTemp = (int)reader.GetValue(0);
					re		=   iTemp;
				}
				else
				{
					re	= -1;
				}
			}
			catch (Exception ee)
			{
				Console.WriteLine (ee);
				re	= 0;
			}
			conn.Close ();
			comm.Dispose ();
			if (reader!=null) reader.Dispose ();
			return re;
			
		}
		
		/// <summary>
		/// 插入用户
		/// </summary>
		/// <param name="cob">用户实例</param>
		/// <returns>大于等于1：成功；小于等于0：失败</returns>
		public int InsertUser(C_User cob)
		{
			int iD				= 0;
			SqlConnection conn	= new SqlConnection (C_Config.conStr);
			SqlCommand m_Cmd	= new SqlCommand ();
			
			try
			{
				// Text values go in as NVarChar parameters of size 255 and the department as Int.
				// The password passes through Enc, so it is stored in the form SignIn compares
				// against.
				m_Cmd				= GetCommand (conn,CommandType.StoredProcedure,m_PorcInserUser);
				SqlParameter param0	= new SqlParameter ("@用户姓名",SqlDbType.NVarChar,255);
				param0.Value		= cob.用户姓名;
				m_Cmd.Parameters.Add (param0);
				
				SqlParameter param1	= new SqlParameter ("@用户登录名",SqlDbType.NVarChar,255);
				param1.Value		= cob.用户登录名;
				m_Cmd.Parameters.Add (param1);
				
				SqlParameter param2	= new SqlParameter ("@用户密码",SqlDbType.NVarChar,255);
				param2.Value		= Enc(cob.用户密码) ;
				m_Cmd.Parameters.Add (param2);
				
				SqlParameter param3	= new SqlParameter ("@功能权限",SqlDbType.NVarChar,255);
				param3.Value		= cob.功能权限 ;
				m_Cmd.Parameters.Add (param3);

				SqlParameter param4	= new SqlParameter ("@部门ID",SqlDbType.Int,4);
				param4.Value		= cob.部门ID;
				m_Cmd.Parameters.Add (param4);

				SqlParameter reParam= new SqlParameter ("@re", SqlDbType.Int, 4);
				reParam.Direction	= ParameterDirection.Output;				
				m_Cmd.Parameters.Add(reParam);
				
				conn.Open();
				m_Cmd.ExecuteNonQuery ();
				m_Cmd.Dispose ();
				conn.Close ();
				// The result is the procedure's @re output. Any exception, including an unset @re
				// whose empty text cannot be parsed, leaves iD at 0 after the message box.
				iD	= int.Parse(reParam.Value.ToString());
			}
			catch (Exception ee)
			{
				string sErr	= "[InsertUser]错误： "+ee.Message;
				MessageBox.Show (ee.Message);
			}
			return iD;
		}
		
		/// <summary>
		///  获取部门表中所有的记录
		/// </summary>
		/// <returns>部门表中所有的记录</returns>
		public DataTable GetAllDeptments ()
		{
			SqlConnection conn	= new SqlConnection(C_Config.conStr);
			
			conn.Open ();
			ds					= new DataSet ();
			// Returns 部门ID and 部门名称 as a DataTable in server order, since there is no order by. An
			// open failure throws before the try, while a fill failure gives null.
			da					= new SqlDataAdapter ("select 部门ID,部门名称 from 部门表",conn);
			try
			{
				da.Fill (ds);
			}
			catch (Exception ee)
			{
				Debug.WriteLine (ee.Message);
				conn.Close ();
				return null;
			}
			conn.Close ();
			return ds.Tables[0];
		} 
		
		/// <summary>
		/// 获取用户表
		/// </summary>
		/// <returns>用户表</returns>
		public DataTable GetAllUserBy部门ID (int 部门ID)
		{
			SqlConnection conn	= new SqlConnection(C_Config.conStr);
			
			conn.Open ();
			ds					= new DataSet ();
			// Unlike GetUsersBy部门ID, the password column comes back as stored, still encrypted.
			string sql			= "select * from 用户表 where 部门ID=" + 部门ID.ToString ();
			da					= new SqlDataAdapter (sql,conn);
			try
			{
				da.Fill (ds);
			}
			catch (Exception ee)
			{
				Debug.WriteLine (ee.Message);
				conn.Close ();
				return null;
			}
			conn.Close ();

			return ds.Tables[0];
		} 

		/// <summary>
		///  进行加密
		/// </summary>
		/// <param name="pstr"></param>
		/// <returns></returns>
		private string Enc(string pstr)
		{
			// An empty string skips the cipher and stays empty, so an account saved without a
			// password keeps an empty 用户密码 that an empty login password matches. Every other value
			// goes through Encrypt with the same fixed key Dnc uses, so the two keys must stay
			// identical.
			if (pstr=="")
				return "";
			else
				return Encrypt(pstr,"ENC_KEY");
		}
		/// <summary>
		/// 进行解密
		/// </summary>
		/// <param name="pstr"></param>
		/// <returns></returns>
		private string Dnc(string pstr)
		{
			// Mirror of Enc: empty stays empty, and anything else must be hex text made by Encrypt
			// with the same key, or Decrypt throws.
			if (pstr=="")
				return "";
			else
				return Decrypt(pstr,"ENC_KEY");
		}

		/// <summary>
		/// 加密函数
		/// </summary>
		/// <param name="pToEncrypt">带加密的字符串</param>
		/// <param name="sKey">密钥</param>
		/// <returns></returns>
		public  string Encrypt(string pToEncrypt, string sKey)
		{
			// The key is cut or space-padded to exactly 7 characters, then an eighth is appended:
			// the integer mean of the 7 byte values. For example "abc" pads to "abc" plus four
			// spaces; 97+98+99+4*32 = 422, 422/7 = 60, and char 60 is '<', giving an 8-character
			// key.
			if (sKey.Length>7)
			{
				sKey	= sKey.Substring (0,7);
			}
			else if (sKey.Length<7)
			{
				sKey	= sKey.PadRight (7,' ');
			}
			byte[] by = System.Text.Encoding.Default.GetBytes(sKey);
			int ikey = 0;
			for (int i=0; i<7;i++)
			{ 
				ikey = ikey + by[i]; 
			}
			char cCheck = (char)((byte)(ikey/7));
			sKey = sKey + cCheck;
			
			DESCryptoServiceProvider des = new DESCryptoServiceProvider();
			byte[] inputByteArray = System.Text.Encoding.Default.GetBytes(pToEncrypt);
			// DES takes an 8-byte key, and the same 8 ASCII bytes serve as both key and IV, so
			// equal plaintexts give equal ciphertexts; SignIn depends on this to find a user by
			// comparing ciphertext.
			des.Key = System.Text.ASCIIEncoding.ASCII.GetBytes(sKey);
			des.IV = System.Text.ASCIIEncoding.ASCII.GetBytes(sKey);
			MemoryStream ms = new MemoryStream();
			CryptoStream cs = new CryptoStream(ms, des.CreateEncryptor(), CryptoStreamMode.Write);
			// With the provider's default PKCS7 padding the output is rounded up to whole 8-byte
			// blocks: a 5-byte password gives 8 bytes and an 8-byte one gives 16.
			cs.Write(inputByteArray, 0, inputByteArray.Length);
			cs.FlushFinalBlock();
			StringBuilder ret = new StringBuilder();
			// Each cipher byte becomes two uppercase hex digits, so 8 cipher bytes give a
			// 16-character string.
			foreach (byte b in ms.ToArray())
			{
				ret.AppendFormat("{0:X2}", b);
			}
			ret.ToString();
			return ret.ToString();
		}

		/// <summary>
		/// DES解密字符串
		/// </summary>
		/// <param name="pToDecrypt">待解密的字符串</param>
		/// <param name="sKey">密钥</param>
		/// <returns>解密后的字符串</returns>
		public string Decrypt(string pToDecrypt, string sKey)
		{
			// Derives the 8-character key exactly as Encrypt does; any change has to be made in
			// both methods, or stored passwords no longer decrypt.
			if (sKey.Length>7)
			{
				sKey	= sKey.Substring (0,7);
			}
			else if (sKey.Length<7)
			{
				sKey	= sKey.PadRight (7,' ');
			}
			byte[] by = System.Text.Encoding.Default.GetBytes(sKey);
			int ikey = 0;
			for (int i=0; i<7;i++)
			{ 
				ikey = ikey + by[i]; 
			}
			char cCheck = (char)((byte)(ikey/7));
			sKey = sKey + cCheck;
			DESCryptoServiceProvider des = new DESCryptoServiceProvider();
			// Hex pairs become bytes again. An odd length drops the last character, a non-hex pair
			// throws FormatException, and bytes that do not form whole padded DES blocks make
			// FlushFinalBlock throw.
			byte[] inputByteArray = new byte[pToDecrypt.Length / 2];
			for (int x = 0; x < pToDecrypt.Length / 2; x++)
			{
				int i = (Convert.ToInt32(pToDecrypt.Substring(x * 2, 2), 16));
				inputByteArray[x] = (byte)i;
			}
			des.Key = System.Text.ASCIIEncoding.ASCII.GetBytes(sKey);
			des.IV = System.Text.ASCIIEncoding.ASCII.GetBytes(sKey);
			MemoryStream ms = new MemoryStream();
			CryptoStream cs = new CryptoStream(ms, des.CreateDecryptor(), CryptoStreamMode.Write);
			cs.Write(inputByteArray, 0, inputByteArray.Length);
			cs.FlushFinalBlock();
			StringBuilder ret = new StringBuilder();

			// The plaintext bytes are decoded with Encoding.Default, the same encoding Encrypt
			// used to produce them.
			return System.Text.Encoding.Default.GetString(ms.ToArray());
		}
		/// <summary>
		/// 更新卷内目录的记录集
		/// </summary>
		/// <param name="dt">数据集</param>
		/// <param name="aid">档号</param>
		/// <returns>true: 成功； false: 失败</returns>
		public bool UpdateJuanByDataTable(DataTable dt,string aid)
		{
			try
			{   
				SqlConnection conn	= new SqlConnection(C_Config.conStr);
				SqlDataAdapter da	= new SqlDataAdapter();
				// Selects the same columns that getJuanDataBy档号 loads. OverwriteChanges and
				// SetAllValues behave as in UpdateAnByDataTable.
				SqlCommand cmds		= new SqlCommand ("select 档号,顺序号,文号,责任者,题名,日期,页号,备注,附件描述,id,完成时间,用户ID from 卷内目录 where 档号=@档号",conn);
				cmds.Parameters.AddWithValue ("@档号", aid ?? "");

				da.SelectCommand	= cmds;

				SqlCommandBuilder cb= new SqlCommandBuilder(da);
				cb.ConflictOption	= ConflictOption.OverwriteChanges;
				cb.SetAllValues		= true;


				da.Update (dt);
				da.Dispose ();
				return true;
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.ToString());
				return false;
			}
		}
		/// <summary>
		/// 根据卷内目录ID更新卷内目录的记录集
		/// </summary>
		/// <param name="dt">数据集</param>
		/// <param name="ID">卷内目录ID</param>
		/// <returns></returns>
		public bool UpdateJuanByID(DataTable dt,int ID)
		{
			try
			{   
				SqlConnection conn	= new SqlConnection(C_Config.conStr);
				SqlDataAdapter da	= new SqlDataAdapter();
				// The id is compared with a quoted value, and the server converts it. The
				// generated commands take each value from the dt column with the matching name.
				SqlCommand cmds		= new SqlCommand ("select 档号,顺序号,页次,文件编号,责任者,文件材料题名,日期,备注,姓名,身份证号,性质,入伍日期,退伍日期,入退伍部队,征兵地点,退伍证号码,性别,出生日期,家庭住址,专题备注,档案标识,年份,id,完成时间,用户ID from 卷内目录 where id='" + ID.ToString () + "'",conn);
				
				da.SelectCommand	= cmds;
				
				SqlCommandBuilder cb= new SqlCommandBuilder(da);
				cb.ConflictOption	= ConflictOption.OverwriteChanges;
				cb.SetAllValues		= true;
				
				
				da.Update (dt);
				return true;
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.ToString());
				return false;
			}
		}

		/// <summary>
		/// 根据档号更新一卷数据
		/// </summary>
		/// <param name="dt">数据集</param>
		/// <param name="aid">档号</param>
		/// <returns></returns>
		public bool MultiUpdateData (DataTable dt,string aid)
		{
			// Selects the same column set as getJuanDataNoUserBy档号, in a different order. There is
			// no catch: an exception from Update reaches the caller after finally closes the
			// connection, so true is returned only when every row was applied. The connection is
			// opened explicitly, and an adapter leaves open a connection it found open, which is
			// why finally closes it.
			string sql	= "select 档号,卷内序号,页号,文件编号,责任者,文件材料题名,日期,备注,单位名称,姓名,身份证号,业务类别,标识,id,完成时间,用户ID from 卷内目录 where 档号=@档号";
			SqlConnection conn		= new SqlConnection(C_Config.conStr);
			try
			{
				conn.Open ();
				SqlDataAdapter da		= new SqlDataAdapter();
				da.SelectCommand		= new SqlCommand (sql,conn);
				da.SelectCommand.Parameters.AddWithValue ("@档号", aid ?? "");
				SqlCommandBuilder cb	= new SqlCommandBuilder(da);
				cb.ConflictOption		= ConflictOption.OverwriteChanges;
				cb.SetAllValues			= true;
				
				da.Update (dt);
				da.Dispose ();
			}
			finally
			{
				conn.Close ();
			}
			return true;
		}

		/// <summary>
		/// 身份证验证入口
		/// </summary>
		/// <param name="Id"></param>
		/// <returns></returns>
		public bool CheckIDCard(string  Id)
		{
			// Dispatches on length alone: 18 characters go to CheckIDCard18, 15 to CheckIDCard15,
			// and anything else is false. Surrounding spaces count toward the length, and a null
			// Id throws.
			if (Id.Length == 18)
			{
				bool check = CheckIDCard18(Id);
				return check;
			}
			else if (Id.Length == 15)
			{
				bool check = CheckIDCard15(Id);
				return check;
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// 18位身份证验证
		/// </summary>
		/// <param name="Id"></param>
		/// <returns></returns>
		public bool CheckIDCard18(string Id)
		{
			long n = 0;
			// The first 17 characters must parse as a long of at least 10^16, which for 17
			// characters excludes a leading zero, a sign or a space. The whole string must also
			// parse once x or X is replaced by 0; the checksum below then settles the final
			// character.
			if (long.TryParse(Id.Remove(17), out n) == false
				|| n < Math.Pow(10, 16) || long.TryParse(Id.Replace('x', '0').Replace('X', '0'), out n) == false)
			{
				return false;//数字验证
			}
			string address = "11x22x35x44x53x12x23x36x45x54x13x31x37x46x61x14x32x41x50x62x15x33x42x51x63x21x34x43x52x64x65x71x81x82x91";
			// The first two digits must appear in the fixed list of two-digit codes; the x
			// separators keep a pair from matching across two neighbouring codes.
			if (address.IndexOf(Id.Remove(2)) == -1)
			{
				return false;//省份验证
			}
			// Characters 6 to 13 hold the birth date: "19491231" becomes "1949-12-31" and must
			// parse as a real date under the current culture. The dash at 6 goes in first, so
			// position 4 still points into the original digits.
			string birth = Id.Substring(6, 8).Insert(6, "-").Insert(4, "-");
			DateTime time = new DateTime();
			if (DateTime.TryParse(birth, out time) == false)
			{
				return false;//生日验证
			}
			string[] arrVarifyCode = ("1,0,x,9,8,7,6,5,4,3,2").Split(',');
			string[] Wi = ("7,9,10,5,8,4,2,1,6,3,7,9,10,5,8,4,2").Split(',');
			char[] Ai = Id.Remove(17).ToCharArray();
			int sum = 0;
			// Each of the first 17 digits times its weight in Wi is summed, and sum mod 11 picks
			// the expected last character from arrVarifyCode: remainder 0 expects 1, 2 expects x
			// and 10 expects 2. The input is lowercased before the comparison, so X and x are both
			// accepted.
			for (int i = 0; i < 17; i++)
			{
				sum += int.Parse(Wi[i]) * int.Parse(Ai[i].ToString());
			}
			int y = -1;
			DivRem(sum, 11, out y);
			if (arrVarifyCode[y] != Id.Substring(17, 1).ToLower())
			{
				return false;//校验码验证
			}
			return true;//符合GB11643-1999标准
		}

		/// <summary>
		/// 整数除法，同时返回余数
		/// </summary>
		/// <param name="a">被除数</param>
		/// <param name="b">除数</param>
		/// <param name="result">余数</param>
		/// <returns>商</returns>
		public int DivRem(int a, int b, out int result)
		{
			// Plain integer division: 27 and 11 give quotient 2 and remainder 5. A b of 0 throws
			// DivideByZeroException. CheckIDCard18 uses only the remainder.
			result	= a % b;
			return a / b;
		}

		/// <summary>
		/// 对身份证号码进行合法性验证
		/// </summary>
		/// <param name="Id"></param>
		/// <returns></returns>
		public bool CheckIDCard15(string Id)
		{
			long n = 0;
			// Same structure as the 18-digit check but with no checksum: 15 digits without a
			// leading zero, a listed two-digit prefix and a valid six-digit birth date.
			if (long.TryParse(Id, out n) == false || n < Math.Pow(10, 14))
			{
				return false;//数字验证
			}
			string address = "11x22x35x44x53x12x23x36x45x54x13x31x37x46x61x14x32x41x50x62x15x33x42x51x63x21x34x43x52x64x65x71x81x82x91";
			if (address.IndexOf(Id.Remove(2)) == -1)
			{
				return false;//省份验证
			}
			// "491231" becomes "49-12-31", and DateTime.TryParse resolves the two-digit year under
			// the current culture.
			string birth = Id.Substring(6, 6).Insert(4, "-").Insert(2, "-");
			DateTime time = new DateTime();
			if (DateTime.TryParse(birth, out time) == false)
			{
				return false;//生日验证
			}
			return true;//符合15位身份证标准
		}

		/// <summary>
		/// 15位转18位
		/// </summary>
		/// <param name="perIDSrc"></param>
		/// <returns></returns>
		public string per15To18(string perIDSrc)
		{
			int sum = 0;
			//为15位身份证 18位意味着65岁以后生成
			int[] Weigh = { 7, 9, 10, 5, 8, 4, 2, 1, 6, 3, 7, 9, 10, 5, 8, 4, 2 }; //权
			string strVerifyCode = "10X98765432";
			// Builds the 18-digit form: the first six digits, then "19", then the remaining nine
			// (six birth digits and three more), making 17 digits. A check character from
			// strVerifyCode at index sum mod 11 completes it; a sum of 123 leaves 2 and appends X.
			// A non-digit throws FormatException, and so does any input shorter than 15.
			string perIDWith18 = perIDSrc.Substring(0, 6);
			perIDWith18 += "19";
			perIDWith18 += perIDSrc.Substring(6, 9);
			for (int i = 0; i < 17; i++)
			{
				sum = sum + int.Parse(perIDWith18.Substring(i, 1)) * Weigh[i];
			}
			int remaining = sum % 11;
			perIDWith18 += strVerifyCode.Substring(remaining, 1);
			return perIDWith18;
		}

		/// <summary>
		/// 18位转15位
		/// </summary>
		/// <param name="perIDSrc"></param>
		/// <returns></returns>
		public string per18To15(string perIDSrc)
		{
			int sum = 0;
			// Keeps the first six characters and characters 8 to 16, dropping the century digits
			// at 6 and 7 and the check character at 17, for 15 characters.
			string perIDWith15 = perIDSrc.Substring(0, 6);
			perIDWith15 += perIDSrc.Substring(8, 9); 
			return perIDWith15;
		}

		//--------------利用查询----------------------

		/// <summary>
		///  检测是否有身份证姓名
		/// </summary>
		/// <param name="cardID">身份证ID号</param>
		/// <returns></returns>
		public DataSet getNamesFromCardID(string cardID)
		{
			ds					= new DataSet();
			string perID2		= string.Empty;
			// Searches under both forms of the number: a 15-character input also as its 18-digit
			// form, an 18-character input also as its 15-digit form. Any other trimmed length
			// returns the empty DataSet without querying. The result holds the distinct 姓名 values,
			// or null on a fill error.
			if (cardID.Trim().Length==15) perID2	=  per15To18(cardID);
			if (cardID.Trim().Length==18) perID2	= per18To15(cardID);
			if (perID2.Trim().Length==0) return ds;
			SqlConnection conn	= new SqlConnection(C_Config.conStr);
			string sqlStr = "select distinct 姓名 from 卷内目录 where 身份证号=@身份证号 or 身份证号=@身份证号2";
			conn.Open ();
			da					= new SqlDataAdapter(sqlStr,conn);
			da.SelectCommand.Parameters.AddWithValue ("@身份证号", cardID);
			da.SelectCommand.Parameters.AddWithValue ("@身份证号2", perID2);
			try
			{
				da.Fill (ds);
			}
			catch(Exception ex)
			{	
				ds= null;
				Debug.WriteLine (ex.Message);
				conn.Close ();
				return null;
			}
			conn.Close ();
			return ds;
		}	

		/// <summary>
		/// 对应身份证获取对应卷内目录的所有数据
		/// </summary>
		/// <param name="cardID">身份证ID号</param>
		/// <returns>对应数据集的集合</returns>
		public DataSet getJuanDataFromCardID(string cardID)
		{

			string perID2		= string.Empty;
			if (cardID.Trim().Length==15) perID2	=  per15To18(cardID);
			if (cardID.Trim().Length==18) perID2	= per18To15(cardID);
			// Same two-form search as getNamesFromCardID, returning whole 卷内目录 rows. With an
			// unusable length the warning is shown and the query still runs, with an empty second
			// value.
			if (perID2.Trim().Length==0)
			{
				MessageBox.Show ("身份证有问题！");
			}
			SqlConnection conn	= new SqlConnection(C_Config.conStr);
			string sqlStr = "select * from 卷内目录 where 身份证号=@身份证号 or 身份证号=@身份证号2";
			conn.Open ();
			da					= new SqlDataAdapter(sqlStr,conn);
			da.SelectCommand.Parameters.AddWithValue ("@身份证号", cardID);
			da.SelectCommand.Parameters.AddWithValue ("@身份证号2", perID2);
			ds	= new DataSet();
			try
			{
				da.Fill (ds);
			}
			catch(Exception ex)
			{	
				ds= null;
				Debug.WriteLine (ex.Message);
				conn.Close ();
				return null;
			}
			conn.Close ();
			return ds;
		}	
		
		/// <summary>
		/// 卷内目录中是否有相同的身份证重复了
		/// </summary>
		/// <param name="cardID">身份证ID,15位或18位身份证号</param>
		/// <returns>true: 有同名；false: 没有同名</returns>
		public bool isSameCardID(string cardID)
		{
			// Matches the number only in the exact form given. A fill error also returns true, the
			// same as a match.
			bool bRetunr			= false;
			SqlConnection conn		= new SqlConnection(C_Config.conStr);
			string sqlStr = "select * from 卷内目录 where 身份证号=@身份证号";
			conn.Open ();
			da						= new SqlDataAdapter(sqlStr,conn);
			da.SelectCommand.Parameters.AddWithValue ("@身份证号", cardID ?? "");
			ds						= new DataSet();
			try
			{
				da.Fill (ds);
				if (ds!=null && ds.Tables[0].Rows.Count>0)
					bRetunr	= true;
			}
			catch(Exception ex)
			{	
				ds	= null;
				Debug.WriteLine (ex.Message);
				conn.Close ();
				return true;
			}
			conn.Close ();
			return bRetunr;
		}	
		
		/// <summary>
		/// 通过话具内目录的ID来获取DataSet
		/// </summary>
		/// <param name="ID"></param>
		/// <returns></returns>
		public DataSet getAllJuanDataFromID (int ID)
		{  
			SqlConnection conn	= new SqlConnection(C_Config.conStr);
			// Same query as GetJuanDataFromID; null if the fill fails.
			string strTables	= "select * from 卷内目录 where id=" + ID.ToString ();
				
			conn.Open ();
			da	= new SqlDataAdapter(strTables,conn);
			ds	= new DataSet();
			try
			{
				da.Fill (ds);
			}
			catch(Exception ex)
			{
				ds	= null;
				Debug.WriteLine (ex.Message);
				conn.Close ();
				return null;
			}
			conn.Close ();
			return ds;
		}
		/// <summary>
		/// Selects the 卷内目录 rows of one 档号 at one 卷内序号; the 档号 is a parameter and the number is
		/// concatenated. Returns null if the fill fails.
		/// </summary>
		public DataSet getAllJuanDataFromID (string aid,int sxh)
		{  
			SqlConnection conn	= new SqlConnection(C_Config.conStr);
			string strTables	= "select * from 卷内目录 where 档号=@档号 and 卷内序号=" + sxh.ToString ();
			
			conn.Open ();
			da	= new SqlDataAdapter(strTables,conn);
			da.SelectCommand.Parameters.AddWithValue ("@档号", aid ?? "");
			ds	= new DataSet();
			try
			{
				da.Fill (ds);
			}
			catch(Exception ex)
			{
				ds	= null;
				Debug.WriteLine (ex.Message);
				conn.Close ();
				return null;
			}
			conn.Close ();
			return ds;
		}
		/// <summary>
		/// 输入数据 
		/// </summary>
		/// <param name="ds"></param>
		public void batchInsert(DataSet ds)
		{
			SqlDataAdapter da		= new SqlDataAdapter ();
			SqlConnection conn		= new SqlConnection (C_Config.conStr);
			string insertStr		= "insert into 卷内目录(档号,顺序号,页次,文件编号,责任者,文件材料题名,日期,备注,姓名,姓名2,完成时间,用户ID) values (@档号,@顺序号,@页次,@文件编号,@责任者,@文件材料题名,@日期,@备注,@姓名,@姓名2,@完成时间,@用户ID)";

			// Only an InsertCommand is set, so Update inserts each Added row and skips unchanged
			// ones, while a modified or deleted row makes Update throw for lack of a command. Each
			// parameter reads the Current value of the column named in SourceColumn, so
			// ds.Tables[0] must have all twelve columns. Nothing is caught, so errors reach the
			// caller.
			da.InsertCommand = new SqlCommand(insertStr, conn);
			SqlParameter param = new SqlParameter();
			param = da.InsertCommand.Parameters.Add("@档号", SqlDbType.NVarChar, 50);
			param.SourceColumn = "档号";
			param.SourceVersion = DataRowVersion.Current;
			param = da.InsertCommand.Parameters.Add("@顺序号", SqlDbType.Int );
			param.SourceColumn = "顺序号";
			param.SourceVersion = DataRowVersion.Current;
			param = da.InsertCommand.Parameters.Add("@页次", SqlDbType.NVarChar , 50);
			param.SourceColumn = "页次";
			param.SourceVersion = DataRowVersion.Current;
			param = da.InsertCommand.Parameters.Add("@文件编号", SqlDbType.NVarChar, 50);
			param.SourceColumn = "文件编号";
			param.SourceVersion = DataRowVersion.Current;
			param = da.InsertCommand.Parameters.Add("@责任者", SqlDbType.NVarChar, 50);
			param.SourceColumn = "责任者";
			param.SourceVersion = DataRowVersion.Current;
			param = da.InsertCommand.Parameters.Add("@文件材料题名", SqlDbType.NVarChar , 255 );
			param.SourceColumn = "文件材料题名";
			param.SourceVersion = DataRowVersion.Current;
			param = da.InsertCommand.Parameters.Add("@日期", SqlDbType.NVarChar, 10);
			param.SourceColumn = "日期";
			param.SourceVersion = DataRowVersion.Current;
			param = da.InsertCommand.Parameters.Add("@备注", SqlDbType.NVarChar, 100);
			param.SourceColumn = "备注";
			param.SourceVersion = DataRowVersion.Current;

			param = da.InsertCommand.Parameters.Add("@姓名", SqlDbType.NVarChar, 50);
			param.SourceColumn = "姓名";
			param.SourceVersion = DataRowVersion.Current;
			param = da.InsertCommand.Parameters.Add("@姓名2", SqlDbType.NVarChar, 50);
			param.SourceColumn = "姓名2";
			param.SourceVersion = DataRowVersion.Current;
			
			param = da.InsertCommand.Parameters.Add("@完成时间", SqlDbType.DateTime);
			param.SourceColumn = "完成时间";
			param.SourceVersion = DataRowVersion.Current;
			param = da.InsertCommand.Parameters.Add("@用户ID", SqlDbType.Int);
			param.SourceColumn = "用户ID";
			param.SourceVersion = DataRowVersion.Current;

			da.Update (ds.Tables[0]);
		}

		/// <summary>
		/// 根据用户ID删除 数据
		/// </summary>
		/// <param name="ds"></param>
		public void batchDelelte(DataSet ds)
		{

			SqlDataAdapter da		= new SqlDataAdapter ();
			SqlConnection conn		= new SqlConnection (C_Config.conStr);
			string deleteStr			= "delete from 卷内目录 where 用户ID=@用户ID";

			// For each row marked Deleted, the command removes every 卷内目录 row with that row's
			// original 用户ID, not one record. Original is used because a deleted row has no Current
			// version. Added or modified rows make Update throw, since no command exists for them.
			da.DeleteCommand			= new SqlCommand(deleteStr, conn);
			SqlParameter param			= new SqlParameter();
			param = da.DeleteCommand.Parameters.Add("@用户ID", SqlDbType.Int);
			param.SourceColumn = "用户ID";
			param.SourceVersion = DataRowVersion.Original;
			
			da.Update (ds.Tables[0]);
		}

		/// <summary>
		/// 根据档号获取案卷数据
		/// </summary>
		/// <param name="档号"></param>
		/// <returns></returns>
		public DataSet getAnDataBy档号(string 档号)
		{
			String sqlStr	= string.Empty;
			sqlStr	= "select 文号,责任者,文件题名,成文日期,页数,备注,机构或问题,归档密级,整理人,整理日期,检查人,政府公开类型,ID,专题档案,是否开放,延期开放理由,延期开放其他理由,档号,用户ID,完成时间 from  案卷表";
			sqlStr	+= " where 档号=@档号";
			SqlConnection conn	= new SqlConnection (C_Config.conStr);
			conn.Open ();
			ds	= new DataSet();
			da					= new SqlDataAdapter (sqlStr,conn);
			da.SelectCommand.Parameters.AddWithValue ("@档号", 档号 ?? "");
			try
			{
				// FillSchema runs first so the table gets the database's column types, lengths and
				// primary key before the rows arrive, and later updates of this table have a key
				// to work with.
				da.FillSchema(ds,SchemaType.Mapped);
				da.Fill (ds);
			}
			catch(Exception ex)
			{
				Debug.WriteLine (ex.Message);
				conn.Close ();
				return null;
			}
			conn.Close ();
			return ds;
		}   
		
		
		/// <summary>
		/// 通过全宗号获取当前用户案卷表所有详情
		/// </summary>
		/// <param name="qzNo">全宗号</param>
		/// <returns></returns>
		public DataSet getAllAnData (string qzNo)
		{
			String sqlStr	= string.Empty;
				// Limited to the signed-in user's ID from C_Config and sorted by 档号. After SignOut
				// that ID is -1, so only rows stored under -1 would be returned.
				sqlStr	= "select * from  案卷表  where 用户ID=" + C_Config.appUserID.ToString()   ;
				sqlStr += " and 全宗号=@全宗号 order by 档号 " ;
			SqlConnection conn	= new SqlConnection (C_Config.conStr);
			conn.Open ();
			ds	= new DataSet();
			da					= new SqlDataAdapter (sqlStr,conn);
			da.SelectCommand.Parameters.AddWithValue ("@全宗号", qzNo ?? "");
			try
			{
				da.FillSchema(ds,SchemaType.Mapped);
				da.Fill (ds);
			}
			catch(Exception ex)
			{
				Debug.WriteLine (ex.Message);
				conn.Close ();
				return null;
			}
			conn.Close ();
			return ds;
		}   

		/// <summary>
		/// Loads the signed-in user's 卷内目录 rows of one 档号, sorted by 顺序号, with the same column list
		/// UpdateJuanByDataTable uses to write them back.
		/// </summary>
		public DataSet getJuanDataBy档号(string 档号)
		{
			string sqlStr	= string.Empty;
			sqlStr	= "select 档号,顺序号,文号,责任者,题名,日期,页号,备注,附件描述,id,完成时间,用户ID from  卷内目录";
			
			sqlStr	+= " where 用户ID=" +C_Config.appUserID.ToString ()+" and ";
			sqlStr  += " 档号=@档号 order by 顺序号";
			SqlConnection conn	= new SqlConnection (C_Config.conStr);
			conn.Open ();
			ds	= new DataSet();
			da					= new SqlDataAdapter (sqlStr,conn);
			da.SelectCommand.Parameters.AddWithValue ("@档号", 档号 ?? "");
			try
			{
				da.FillSchema (ds,SchemaType.Mapped);
				da.Fill (ds);
			}
			catch(Exception ex)
			{
				Debug.WriteLine (ex.Message);
				conn.Close ();
				return null;
			}
			conn.Close ();
			return ds;
		}   
		/// <summary>
		/// Returns the signed-in user's rows at one 顺序号 of one 档号 as a DataTable, with the schema
		/// loaded first. The connection open throws to the caller, and a fill failure gives null.
		/// </summary>
		public DataTable getJuanDataBy(string 档号,int sxh)
		{
			string sqlStr	= string.Empty;
			sqlStr	= "select 顺序号,页次,文件编号,责任者,文件材料题名,日期,备注,姓名,身份证号,性质,入伍日期,退伍日期,入退伍部队,征兵地点,退伍证号码,性别,出生日期,家庭住址,专题备注,档案标识,年份,完成时间,用户ID from  卷内目录";
			
			sqlStr	+= " where 用户ID=" +C_Config.appUserID.ToString ()+" and ";
			sqlStr  += " 档号=@档号 and 顺序号=" +sxh.ToString()+ " order by 顺序号";
			SqlConnection conn	= new SqlConnection (C_Config.conStr);
			conn.Open ();
			ds	= new DataSet();
			da					= new SqlDataAdapter (sqlStr,conn);
			da.SelectCommand.Parameters.AddWithValue ("@档号", 档号 ?? "");
			try
			{
				da.FillSchema (ds,SchemaType.Mapped);
				da.Fill (ds);
			}
			catch(Exception ex)
			{
				Debug.WriteLine (ex.Message);
				conn.Close ();
				return null;
			}
			conn.Close ();
			return ds.Tables[0];
		}
		/// <summary>
		/// Loads every 卷内目录 row of the 档号 regardless of user, sorted by 卷内序号.
		/// </summary>
		public DataSet getJuanDataNoUserBy档号(string 档号)
		{
			string sqlStr	= "select 档号,卷内序号,页号,文件编号,责任者,文件材料题名,日期,备注,单位名称,姓名,身份证号,业务类别,标识,完成时间,id,用户ID from  卷内目录";

			sqlStr  += " where 档号=@档号 order by 卷内序号";
			SqlConnection conn	= new SqlConnection (C_Config.conStr);
			conn.Open ();
			ds	= new DataSet();
			da					= new SqlDataAdapter (sqlStr,conn);
			da.SelectCommand.Parameters.AddWithValue ("@档号", 档号 ?? "");
			try
			{
				da.Fill (ds);
			}
			catch(Exception ex)
			{
				Debug.WriteLine (ex.Message);
				conn.Close ();
				return null;
			}
			conn.Close ();
			return ds;
		}   
		
		/// <summary>
		/// 文书案卷目录 rows of one 档号 that belong to the signed-in user, from the table
		/// UpdateKeyByDataTable writes.
		/// </summary>
		public DataSet getKeyDataBy档号(string 档号)
		{
			string sqlStr	= "select * from 文书案卷目录 where 用户ID=" +C_Config.appUserID.ToString ();
			sqlStr  += " and 档号=@档号";
			SqlConnection conn	= new SqlConnection (C_Config.conStr);
			conn.Open ();
			ds	= new DataSet();
			da					= new SqlDataAdapter (sqlStr,conn);
			da.SelectCommand.Parameters.AddWithValue ("@档号", 档号 ?? "");
			try
			{
				da.Fill (ds);
			}
			catch(Exception ex)
			{
				Debug.WriteLine (ex.Message);
				conn.Close ();
				return null;
			}
			conn.Close ();
			return ds;
		}   
		/// <summary>
		/// 要素表 rows of one 档号 with no user filter, from the table DeleteKeyBy档号 clears.
		/// </summary>
		public DataSet getKeyDataNoUserBy档号(string 档号)
		{
			string sqlStr	= "select * from 要素表 where ";
			sqlStr  += " 档号=@档号";
			SqlConnection conn	= new SqlConnection (C_Config.conStr);
			conn.Open ();
			ds	= new DataSet();
			da					= new SqlDataAdapter (sqlStr,conn);
			da.SelectCommand.Parameters.AddWithValue ("@档号", 档号 ?? "");
			try
			{
				da.Fill (ds);
			}
			catch(Exception ex)
			{
				Debug.WriteLine (ex.Message);
				conn.Close ();
				return null;
			}
			conn.Close ();
			return ds;
		}  

		/// <summary>
		/// 根据情况获取最大的的档号
		/// </summary>
		/// <returns></returns>
		public string getLastAid()
		{
			string sAid				= "";

			Application.DoEvents ();
			SqlConnection conn		= new SqlConnection (C_Config.conStr);
			SqlCommand comm			= new SqlCommand ();
			string cmdstr			= string.Empty;
			// If 档号 is a text column, max compares as strings, so "9" ranks above "10". With no
			// rows for the user, max still returns one NULL row, whose ToString gives the empty
			// string.
			cmdstr					= "select max(档号) from 卷内目录 where 用户ID=" +C_Config.appUserID.ToString ();
			
			SqlDataReader reader	= null;
			
			try
			{
				conn.Open ();
				comm		= new SqlCommand (cmdstr,conn);
				reader		= comm.ExecuteReader();
				
				if (reader.Read())
				{
					sAid		= reader.GetValue(0).ToString();
				}
				else
				{
					sAid	= "";
				}
			}
			catch (Exception ee)
			{
				Console.WriteLine (ee);
				sAid	= "";
			}
			
			conn.Close ();
			comm.Dispose ();
			if (reader!=null) reader.Dispose ();
			return sAid;
		}  
		/// <summary>
		/// Same as getLastAid but over 案卷表 for the signed-in user.
		/// </summary>
		public string getLastAnAid()
		{
			string sAid				= "";
			
			Application.DoEvents ();
			SqlConnection conn		= new SqlConnection (C_Config.conStr);
			SqlCommand comm			= new SqlCommand ();

			string cmdstr			= "select max(档号) from 案卷表 where 用户ID=" +C_Config.appUserID.ToString ();
			
			SqlDataReader reader	= null;
			
			try
			{
				conn.Open ();
				comm		= new SqlCommand (cmdstr,conn);
				reader		= comm.ExecuteReader();
				
				if (reader.Read())
				{
					sAid		= reader.GetValue(0).ToString();
				}
				else
				{
					sAid	= "";
				}
			}
			catch (Exception ee)
			{
				Console.WriteLine (ee);
				sAid	= "";
			}
			
			conn.Close ();
			comm.Dispose ();
			if (reader!=null) reader.Dispose ();
			return sAid;
		} 
		/// <summary>
		///  判断数据库中否有此编号的记录
		/// </summary>
		/// <param name="aid">档号</param>
		/// <returns>true: 存在；false:不存在</returns>
		public bool existAnAid (string aid)
		{
			bool bExit				= false;
			
			Application.DoEvents ();
			SqlConnection conn		= new SqlConnection (C_Config.conStr);
			SqlCommand comm			= new SqlCommand ();
			string cmdstr			= "select * from 案卷表 where 档号=@档号";
			SqlDataReader reader	= null;
			
			try
			{
				conn.Open ();
				comm		= new SqlCommand (cmdstr,conn);
				comm.Parameters.AddWithValue ("@档号", aid ?? "");
				reader		= comm.ExecuteReader();
				
				if (reader.Read())
				{
					// A match counts only if the row's second column, by position in select *, has
					// non-empty text; a NULL or empty value there gives false even though the row
					// exists.
					string sValue	= reader.GetValue(1).ToString();
					if (sValue.Length>0)
						bExit	= true;
				}
				else
				{
					bExit	= false;
				}
			}
			catch (Exception ee)
			{
				Console.WriteLine (ee);
				bExit	= false;
			}
			
			conn.Close ();
			comm.Dispose ();
			if (reader!=null) reader.Dispose ();
			return bExit;
		} 		
		/// <summary>
		///  判断数据库中否有此编号的记录
		/// </summary>
		/// <param name="aid">档号</param>
		/// <returns>true: 存在；false:不存在</returns>
		public bool existAid (string aid)
		{
			bool bExit				= false;
			
			Application.DoEvents ();
			SqlConnection conn		= new SqlConnection (C_Config.conStr);
			SqlCommand comm			= new SqlCommand ();
			string cmdstr			= "select * from 卷内目录 where 档号=@档号";
			SqlDataReader reader	= null;
			
			try
			{
				conn.Open ();
				comm		= new SqlCommand (cmdstr,conn);
				comm.Parameters.AddWithValue ("@档号", aid ?? "");
				reader		= comm.ExecuteReader();
				
				if (reader.Read())
				{
					// Same test as existAnAid, applied to 卷内目录.
					string sValue	= reader.GetValue(1).ToString();
					if (sValue.Length>0)
						bExit	= true;
				}
				else
				{
					bExit	= false;
				}
			}
			catch (Exception ee)
			{
				Console.WriteLine (ee);
				bExit	= false;
			}
			
			conn.Close ();
			comm.Dispose ();
			if (reader!=null) reader.Dispose ();
			return bExit;
		} 		

		/// <summary>
		/// 查看是否相同的持卡人
		/// </summary>
		/// <param name="fieldContent">身份字段内容</param>
		/// <param name="fieldName">身份字段名称</param>
		/// <param name="aid">档号</param>
		/// <param name="tableName">表名</param>
		/// <returns></returns>
		public bool existSameContent (string fieldContent, string fieldName, string aid, string tableName)
		{
			bool bExit				= false;
			
			Application.DoEvents ();
			SqlConnection conn		= new SqlConnection (C_Config.conStr);
			SqlCommand comm			= new SqlCommand ();
			// tableName and fieldName go into the SQL as text; only the value is a parameter. Only
			// the first returned row is checked: true when its 档号 differs from aid. So if the
			// record's own row comes back first, the result is false even when other records share
			// the value.
			string cmdstr			= "select 档号 from " + tableName +" where "+fieldName+"=@fieldContent";
			SqlDataReader reader	= null;
			
			try
			{
				conn.Open ();
				comm		= new SqlCommand (cmdstr,conn);
				comm.Parameters.AddWithValue ("@fieldContent", fieldContent ?? "");
				reader		= comm.ExecuteReader();
				
				if (reader.Read())
				{
					string sValue	= reader.GetValue(0).ToString();
					if (sValue.CompareTo (aid)!=0)
						bExit	= true;
				}
				else
				{
					bExit	= false;
				}
			}
			catch (Exception ee)
			{
				Console.WriteLine (ee);
				bExit	= false;
			}
			
			conn.Close ();
			comm.Dispose ();
			if (reader!=null) reader.Dispose ();
			return bExit;
		} 		
	
		
		/// <summary>
		///  判断数据库中否有此编号的记录
		/// </summary>
		/// <param name="aid">档号</param>
		/// <returns>true: 存在；false:不存在</returns>
		public bool existKeyAid (string aid)
		{
			bool bExit				= false;
			
			Application.DoEvents ();
			SqlConnection conn		= new SqlConnection (C_Config.conStr);
			SqlCommand comm			= new SqlCommand ();
			string cmdstr			= "select * from 文书案卷目录 where 档号=@档号";
			SqlDataReader reader	= null;
			
			try
			{
				conn.Open ();
				comm		= new SqlCommand (cmdstr,conn);
				comm.Parameters.AddWithValue ("@档号", aid ?? "");
				reader		= comm.ExecuteReader();
				
				if (reader.Read())
				{
					// Same test as existAnAid, applied to 文书案卷目录.
					string sValue	= reader.GetValue(1).ToString();
					if (sValue.Length>0)
						bExit	= true;
				}
				else
				{
					bExit	= false;
				}
			}
			catch (Exception ee)
			{
				Console.WriteLine (ee);
				bExit	= false;
			}
			
			conn.Close ();
			comm.Dispose ();
			if (reader!=null) reader.Dispose ();
			return bExit;
		} 		
		public bool inputExcelDataToDataBase (DataTable dt)
		{ 	
			//开始导入表
			try
			{
				SqlConnection conn	= new SqlConnection(C_Config.conStr);
				conn.Open ();
				// SqlBulkCopy with no column mappings copies dt's columns to 养老整理 by position, so
				// dt needs the destination's column order and compatible types. Any failure is
				// shown in a message box and returns false.
				SqlBulkCopy bkCopy	= new SqlBulkCopy(conn) ;
				bkCopy.DestinationTableName	= "养老整理";
				
				bkCopy.WriteToServer(dt);
				conn.Close ();
				return true;
			}
			catch (Exception ee)
			{
				MessageBox.Show (ee.ToString());
				return false;
			}
		}   
		/// <summary>
		/// 根据档号获取养老整理表数据
		/// </summary>
		/// <param name="档号"></param>
		/// <returns></returns>
		public DataTable getUtiDataBy档号(string 档号)
		{
			string sqlStr	= string.Empty;
			
			// Returns the 养老整理 rows of one 档号, with the schema loaded first; null if the fill
			// fails.
			sqlStr	= "select * from  养老整理 where  档号=@档号";
			SqlConnection conn	= new SqlConnection (C_Config.conStr);
			conn.Open ();
			ds					= new DataSet();
			da					= new SqlDataAdapter (sqlStr,conn);
			da.SelectCommand.Parameters.AddWithValue ("@档号", 档号 ?? "");
			try
			{
				da.FillSchema (ds,SchemaType.Mapped);
				da.Fill (ds);
			}
			catch(Exception ex)
			{
				Debug.WriteLine (ex.Message);
				conn.Close ();
				return null;
			}
			conn.Close ();
			return ds.Tables[0];
		}  
				
		/// <summary>
		/// 根据档号刪除养老整理表
		/// </summary>
		/// <param name="aid">档号</param>
		/// <returns>大于等于1：成功；小于等于0：失败</returns>
		public int DeleteUtiDataBy档号 (string aid)
		{
			int iD				= 1;
			SqlConnection conn	= new SqlConnection (C_Config.conStr);
			
			SqlCommand comm		= new SqlCommand ();
			// Removes the rows of one 档号 from 养老整理, the table inputExcelDataToDataBase fills; 1
			// after commit, -1 after rollback.
			string upstr		= "delete from 养老整理 where 档号=@档号";
			comm				= new SqlCommand ();
			conn.Open ();
			SqlTransaction myTrans	= conn.BeginTransaction();
			comm.Connection			= conn;
			comm.Transaction		= myTrans;
			comm.CommandText		= upstr;
			comm.Parameters.AddWithValue ("@档号", aid ?? "");
			try
			{
				comm.ExecuteNonQuery ();
				myTrans.Commit ();
				comm.Dispose ();
			}
			catch (Exception ee)
			{
				myTrans.Rollback();
				Console.WriteLine (ee);
				
				Console.WriteLine ("Sorry, 养老整理 can not be delete.");
				conn.Close ();
				return (-1);
			}
			conn.Close ();
			return iD	;
		}
		
	}
}
