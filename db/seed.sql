-- 一个部门和一个已激活的管理员：登录名 admin，密码 admin（用户密码按 MDBData.Enc 加密后保存）
insert into 部门表 (部门名称) values ('办公室');
insert into 用户表 (用户登录名, 用户姓名, 用户密码, 功能权限, 账户状态, 部门ID) values ('admin', '管理员', 'F054E1BA83E73603', 'A', true, 1);
-- 管理员的一个案卷（README 的启动命令可打开它）和图像路径的设置
insert into 案卷表 (档号, 全宗号, 文号, 责任者, 文件题名, 成文日期, 页数, 备注, 用户ID) values ('0001-2021-0001', '0001', '档发〔2021〕1号', '市档案局', '关于档案整理的通知', '2021-3-5', '3', '', 1);
insert into 参数表 (图像路径) values ('/srv/getarchive/images');
