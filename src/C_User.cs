/*
 * Holds one user's login name, name, password, rights string, department ID and active flag.
 */
namespace GenerateArchive
{
    public class C_User
    {
        public int 用户ID;
        public string 用户登录名=string.Empty ;
        public string 用户姓名 = string.Empty;
        public string 用户密码 = string.Empty;
        public string 功能权限 = string.Empty;
        public int 部门ID;
        public bool 激活=false;
    }
}
