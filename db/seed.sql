-- 一个部门和一个已激活的管理员：登录名 admin，密码 admin（用户密码按 MDBData.Enc 加密后保存）
insert into 部门表 (部门名称) values ('办公室');
insert into 用户表 (用户登录名, 用户姓名, 用户密码, 功能权限, 账户状态, 部门ID) values ('admin', '管理员', 'F054E1BA83E73603', 'A', true, 1);
