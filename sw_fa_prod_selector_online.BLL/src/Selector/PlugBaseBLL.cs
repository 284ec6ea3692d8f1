/*
 * Returns the PlugBase record that PlugBaseDAL.Get yields, unchanged and with no logic of its own.
 */
using sw_fa_prod_selector_online.DAL.Selector;
using sw_fa_prod_selector_online.Model.Selector;

namespace sw_fa_prod_selector_online.BLL.Selector
{
    public class PlugBaseBLL
    {
        private readonly PlugBaseDAL _plugBaseDAL = new PlugBaseDAL();
        public PlugBase Get()
        {
            return _plugBaseDAL.Get();
        }
    }
}
