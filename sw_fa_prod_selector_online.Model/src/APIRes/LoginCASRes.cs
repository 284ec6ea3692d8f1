/*
 * Login response envelope holding a success flag, an integer code and a LoginRes payload.
 */
namespace sw_fa_prod_selector_online.Model.APIRes
{
    public class LoginCASRes
    {
        public bool success { set; get; }
        public int code { set; get; }
        public LoginRes data { set; get; }
      
    }
}
