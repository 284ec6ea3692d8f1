/*
 * Signed request that sends the chosen attribute values for one product code together with
 * constraint records, reusing the CodeAttributeConstraintRes response type as input.
 */
using sw_fa_prod_selector_online.Model.APIRes;

namespace sw_fa_prod_selector_online.Model.APIReq
{
    public class ConstraintCheckReq : SignReq
    {
        public string productCodeId { set; get; }
        public ValueSelectReq[] valueSelect { set; get; }
        public CodeAttributeConstraintRes[] constraintPojoList { set; get; }
    }


    class ConstraintPojoReq
    {

    }
}
