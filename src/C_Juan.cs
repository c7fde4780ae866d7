/*
 * Holds one record as public string fields, an id plus names matching the columns frmInputJuan
 * fills.
 */
namespace GenerateArchive
{
    public class C_Juan
    {
        public string id;
        public string 档号;
        public string 顺序号;
        public string 页号;
        public string 文号;
        public string 责任者;
        public string 题名;
        public string 日期;
        public string 备注;
        public string 附件描述;
        public string 完成时间;
        public string 用户ID;
    }
}
