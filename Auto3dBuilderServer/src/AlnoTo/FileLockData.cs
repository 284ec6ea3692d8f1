/*
 * Holds a write flag, a user string and a share count as public fields.
 */
namespace AlnoTo
{
    public class FileLockData
    {
        public bool write;
        public string user;
        public int shareNum;
    }
}
