-- GenerateArchive 数据库：MDBData 所用的表和存储过程（PostgreSQL，经 stubs/SqlServer 以 SQL Server 的方式访问）

create table 部门表 (
	部门ID		serial primary key,
	部门名称	text
);

create table 用户表 (
	用户ID		serial primary key,
	用户登录名	text,
	用户姓名	text,
	用户密码	text,
	功能权限	text,
	账户状态	boolean,
	部门ID		int
);

-- 已登录的帐号，proc_find_temptable 记录，proc_del_temptable 删除
create table temptable (
	用户登录名	text primary key
);

create table 卷内目录 (
	id			serial primary key,
	档号		text,
	顺序号		int,
	卷内序号	int,
	页号		text,
	页次		text,
	文号		text,
	文件编号	text,
	责任者		text,
	题名		text,
	文件材料题名	text,
	日期		text,
	备注		text,
	附件描述	text,
	姓名		text,
	姓名2		text,
	身份证号	text,
	性质		text,
	入伍日期	text,
	退伍日期	text,
	入退伍部队	text,
	征兵地点	text,
	退伍证号码	text,
	性别		text,
	出生日期	text,
	家庭住址	text,
	专题备注	text,
	档案标识	text,
	年份		text,
	单位名称	text,
	业务类别	text,
	标识		text,
	完成时间	timestamp,
	用户ID		int
);

create table 案卷表 (
	ID			serial primary key,
	档号		text,
	全宗号		text,
	文号		text,
	责任者		text,
	文件题名	text,
	成文日期	text,
	页数		text,
	备注		text,
	机构或问题	text,
	归档密级	text,
	整理人		text,
	整理日期	text,
	检查人		text,
	政府公开类型	text,
	专题档案	text,
	是否开放	text,
	延期开放理由	text,
	延期开放其他理由	text,
	完成时间	timestamp,
	用户ID		int
);

create table 文书案卷目录 (
	id			serial primary key,
	档号		text,
	全宗号		text,
	文号		text,
	文件题名	text,
	归档年度	text,
	保管期限	text,
	机构或问题	text,
	归档密级	text,
	是否开放	text,
	责任者		text,
	整理人		text,
	整理日期	text,
	专题档案	text,
	成文日期	text,
	页数		text,
	检查人		text,
	政府公开类型	text,
	备考表		text,
	纸质状态	text,
	备注		text,
	延期开放理由	text,
	延期开放其他理由	text,
	档号流水号	text,
	完成时间	timestamp,
	用户ID		int
);

-- 要素表 是 文书案卷目录 的另一个名字
create view 要素表 as select * from 文书案卷目录;

create table 题名利用数据 (
	id			serial primary key,
	顺序号		int,
	题名		text
);

create table 修改情况 (
	ChangeDateTime	text,
	ChangedContent	text,
	juanID		int,
	userID		int
);

create table 标识情况 (
	juanID		int,
	flag		int
);

create table 完成情况 (
	juanID		int
);

create table 参数表 (
	图像路径	text
);

create table 养老整理 (
	档号		text,
	单位名称	text,
	姓名		text,
	身份证号	text,
	业务类别	text
);

-- re = 1：该帐号已登录；否则记为已登录，re = 0
create procedure proc_find_temptable(用户登录名 text, out re int)
language plpgsql as $$
begin
	if exists (select 1 from temptable t where t.用户登录名 = proc_find_temptable.用户登录名) then
		re := 1;
	else
		insert into temptable values (proc_find_temptable.用户登录名);
		re := 0;
	end if;
end $$;

create procedure proc_del_temptable(用户登录名 text)
language plpgsql as $$
begin
	delete from temptable t where t.用户登录名 = proc_del_temptable.用户登录名;
end $$;

-- re = 新用户ID；登录名已存在时 re = 0。新帐号未激活
create procedure proc_insert_用户(用户姓名 text, 用户登录名 text, 用户密码 text, 功能权限 text, 部门ID int, out re int)
language plpgsql as $$
begin
	if exists (select 1 from 用户表 u where u.用户登录名 = proc_insert_用户.用户登录名) then
		re := 0;
	else
		insert into 用户表 (用户姓名, 用户登录名, 用户密码, 功能权限, 部门ID, 账户状态)
		values (proc_insert_用户.用户姓名, proc_insert_用户.用户登录名, proc_insert_用户.用户密码, proc_insert_用户.功能权限, proc_insert_用户.部门ID, false)
		returning 用户ID into re;
	end if;
end $$;
