/*
 * Checks sign-in through MDBData with the seeded administrator already signed in by SignedIn. It
 * covers the session values in C_Config, and the refusal of a second sign-in while the account is
 * in use. It checks that signing out resets the user id to -1. It also covers refusing a wrong
 * password and a newly inserted, not yet activated user.
 */
using Xunit;

namespace GenerateArchive.Tests
{
	public class SignInTests : SignedIn
	{
		[Fact]
		public void SignsInAndOut()
		{
			Assert.Equal(1, C_Config.appUserID);
			Assert.Equal("admin", C_Config.appUser);
			Assert.Equal(C_Config.RIGHT_管理员, C_Config.appRight);
			Assert.Equal("管理员", C_Config.appUserRealName);
			Assert.Equal("办公室", C_Config.appUserDeptment);
			Assert.Equal(new[] { "当前帐号正在使用，无法登录系统！" }, Shown(() => Assert.False(db.SignIn("admin", "admin"))));
			db.SignOut();
			Assert.Equal(-1, C_Config.appUserID);
			Assert.True(db.SignIn("admin", "admin"));
		}

		[Fact]
		public void RefusesWrongPasswordAndInactiveAccount()
		{
			Assert.Equal(new[] { "错误的帐号和密码！" }, Shown(() => Assert.False(db.SignIn("admin", "wrong"))));
			int id	= db.InsertUser(new C_User { 用户登录名 = "j1-inactive", 用户姓名 = "张三", 用户密码 = "pw", 功能权限 = C_Config.RIGHT_录入人员, 部门ID = 1 });
			Assert.True(id > 1);
			Assert.Equal(new[] { "此帐号未被激活，无法登录系统！" }, Shown(() => Assert.False(db.SignIn("j1-inactive", "pw"))));
		}
	}
}
