/*
 * Payload of a login response. Its appId and authCode have the same names and types as the two
 * fields of GetTokenReq; flowCode is the only int field.
 */
namespace sw_fa_prod_selector_online.Model.APIRes
{
    //和GetTokenRes区别:获取token返回结果data字段是字符串，这里data是json对象(还不确定)
    public class LoginRes
    {
        public string innerChannelCode { set; get; }
        public string wechatAppId { set; get; }
        public int flowCode { set; get; }
        public string submitCustomerCode { set; get; }
        public string appId { set; get; }
        public string authCode { set; get; }
    }
}
