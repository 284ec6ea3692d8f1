/*
 * Merchant profile as delivered inside CategoryInfoRes, with an id, logo, name, label, description
 * and contact fields.
 */
namespace sw_fa_prod_selector_online.Model.APIRes
{
    /// <summary>
    /// 商家
    /// </summary>
    public class MerchantRes
    {
        public string id { set; get; }
        public string logo { set; get; }
        public string name { set; get; }
        public string label { set; get; }
        public string description { set; get; }
        /// <summary>
        /// 地址
        /// </summary>
        public string address { set; get; }
        public string telephone { set; get; }
        public string mailbox { set; get; }
        public string department { set; get; }
        public string website { set; get; }
        /// <summary>
        /// labelList is typed object, as in BrandRes, so its JSON shape is not fixed here and
        /// callers must inspect it at run time.
        /// </summary>
        public object labelList { set; get; }
    }
}
