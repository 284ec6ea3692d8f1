/*
 * Merchant contact details held as mailbox, website and address strings.
 */
namespace sw_fa_prod_selector_online.Model.APIRes
{
    public class MeichantInfoRes
    {
        public string mailbox { get; set; }
        public string website { get; set; }
        public string address { get; set; }
    }
}
