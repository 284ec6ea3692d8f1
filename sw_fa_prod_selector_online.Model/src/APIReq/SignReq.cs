/*
 * Base of every signed request: derived types inherit these two strings and send them alongside
 * their own fields.
 */
namespace sw_fa_prod_selector_online.Model.APIReq
{
    /// <summary>
    /// 请求时间戳+签名，获取登陆商家绑定的ID，和商家登陆超时判断使用
    /// </summary>
    public class SignReq
    {
        public string requestId { set; get; }

        public string sign { set; get; }
    }
}
