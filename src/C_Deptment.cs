/*
 * Carries one department's numeric ID and name as public fields.
 */
namespace GenerateArchive
{
    public class C_Deptment
    {
        public int 部门ID;
        public string 部门名称=string.Empty;
    }
}
