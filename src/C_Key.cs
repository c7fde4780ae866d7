/*
 * Holds one record's descriptive fields as public members. All of them are strings except the
 * integer 用户ID. The class has no behavior, so any checks on these values are left to the code that
 * fills or reads them.
 */
namespace GenerateArchive
{
    public class C_Key
    {
        public string 全宗号;
        public string 文号;
        public string 文件题名;
        public string 归档年度 ;
        public string 保管期限 ;
        public string 机构或问题 ;
        public string 归档密级 ;
        public string 是否开放;
        public string 责任者 ;
        public string 整理人 ;
        public string 整理日期 ;
        public string 专题档案 ;
        public string 成文日期 ;
        public string 页数 ;
        public string 检查人 ;
        public string 政府公开类型;
        public string 备考表 ;
        public string 纸质状态 ;
        public string 备注;
        public string 延期开放理由;
        public string 延期开放其他理由;
        public string 档号 ;
        public string 档号流水号 ;
        public string 完成时间;
        public int 用户ID;
    }
}
