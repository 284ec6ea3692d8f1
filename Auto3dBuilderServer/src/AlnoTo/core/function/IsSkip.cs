/*
 * isSkip returns msg unchanged and isEnable does nothing; neither reads name.
 */
namespace AlnoTo.core.function
{
    public class IsSkip
    {
        public string isSkip(string name, string msg)
        {          
            return msg;
        }

        public void isEnable(string name, bool enable)
        {
        }
    }
}
