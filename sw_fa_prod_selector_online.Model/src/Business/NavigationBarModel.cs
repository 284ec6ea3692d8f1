using System.Collections.Generic;

namespace sw_fa_prod_selector_online.Model.Business
{
    /// <summary>
    /// 导航类型
    /// </summary>
    public enum BarType
    {
        /// <summary>
        /// 目录
        /// </summary>
        Catogery,
        /// <summary>
        /// 产品
        /// </summary>
        Product
    }

    /// <summary>
    /// One step of the catalogue trail: a category (Sort = its tree level) or a product page opened from it.
    /// </summary>
    public class NavigationBarModel
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public int Sort { get; set; }
        public BarType BarType { get; set; }
    }

    /// <summary>
    /// 全局导航：the trail the catalogue returns to after a product page.
    /// </summary>
    public class GlobalNavigationBar
    {
        public static List<NavigationBarModel> NavigationBars = new List<NavigationBarModel>();
    }
}
