/*
 * Returns the PublishRecord that PublishRecordDAL.Get yields, unchanged; this class adds no logic
 * over the DAL.
 */
using sw_fa_prod_selector_online.DAL.Selector;
using sw_fa_prod_selector_online.Model.Selector;

namespace sw_fa_prod_selector_online.BLL.Selector
{
    public class PublishRecordBLL
    {
        private readonly PublishRecordDAL _publishRecordDAL = new PublishRecordDAL();
        public PublishRecord Get()
        {
            return _publishRecordDAL.Get();
        }
    }
}
