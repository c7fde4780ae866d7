/*
 * Records a change time, the changed content, a juanID and a userID.
 */
namespace GenerateArchive
{
    public class C_Log
    {
        public string ChangeDateTime;
        public string ChangedContent;
        public int juanID;
        public int userID;
    }
}
