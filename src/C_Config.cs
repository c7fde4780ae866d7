/*
 * Holds the application's shared constants and static settings: database connection defaults,
 * right codes and the details of the logged-in user. Other code reads and writes them as static
 * fields, and frmInputJuan reads appUserID when it stamps new rows.
 */
namespace GenerateArchive
{
    public class C_Config
    {
        #region 常量和变量
        public const string Miss_Value = "";

        public const string DEF_Server = "db-server.example";
        public const string DEF_Database = "getArchive";
        public const string DEF_Uid = "sa";
        public const string DEF_Pwd = "<password>";
        public const int DEF_CommandTimeOut = 60;
        public const string RIGHT_NoRight = "";
        public const string RIGHT_管理员 = "A";
        public const string RIGHT_录入人员 = "B";

        public static string appUser = "-";
        /// <summary>
        /// Starts at -1; frmInputJuan writes whatever value is here into the 用户ID column of each
        /// row it creates.
        /// </summary>
        public static int appUserID = -1;
        public static string appUserRealName = "";
        public static string appUserDeptment = "";
        public static string appUserPwd = "";
        public static int appUserStatus = 0;//0未登陆 1登陆
        public static string appRight = "0";

        /// <summary>
        /// Built once, when the class is first used, from the server, login and password constants
        /// above.
        /// </summary>
        public static string conStr = "Data Source="+ DEF_Server + ";Initial Catalog=getArchive;Persist Security Info=True;User ID="+ DEF_Uid + ";Password="+ DEF_Pwd;
        public static int appCommandTimeOut = 120;
        public static string filePathLink = "";
        public static int DAType = 2;//0是db2数据库，1是SQL数据库,2是mdb access数据库
        public static int choseYear=0;//是否选择年份，0，否，1选择1年，2选择2年
        #endregion
    }
}
