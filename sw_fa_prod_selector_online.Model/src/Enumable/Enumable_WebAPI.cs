namespace sw_fa_prod_selector_online.Model.Enumable
{
    /// <summary>
    /// Names the form to open.
    /// </summary>
    public enum FormType
    {
        /// <summary>
        /// First and default value.
        /// </summary>
        UserCenterForm,
        SetUpForm
    }

    /// <summary>
    /// Tells a user logout from an expired token.
    /// </summary>
    public enum LogOutType
    {
        /// <summary>
        /// 退出登录
        /// </summary>
        LogOut,
        /// <summary>
        /// Token失效
        /// </summary>
        TokenLostEfficacy
    }

    /// <summary>
    /// Placement mode of the product bar.
    /// </summary>
    public enum ProductBarType
    {
        /// <summary>
        /// 滚动页面时 放置
        /// </summary>
        No,
        /// <summary>
        /// 选型模式
        /// </summary>
        SearchType
    }
    /// <summary>
    /// 底部板放置类型
    /// </summary>
    public enum BottomPanelOfMainFormType
    {
        /// <summary>
        /// Zero means no bottom panel.
        /// </summary>
        None,
        /// <summary>
        /// 配件价格面板
        /// </summary>
        BottomOfMainForm,
        /// <summary>
        /// 参数过滤面板
        /// </summary>
        ParameterFilterForm,
        /// <summary>
        /// 首页搜索面板
        /// </summary>
        ModelType,
        /// <summary>
        /// 产品目录面板
        /// </summary>
        ProdType,
        /// <summary>
        /// 产品选型面板
        /// </summary>
        Result,
        /// <summary>
        /// 登录窗口
        /// </summary>
        Login

    }

    /// <summary>
    /// 收藏状态
    /// </summary>
    public enum CollectStatus
    {
        /// <summary>
        /// 取消收藏
        /// </summary>
        CancelCollect,
        /// <summary>
        /// 收藏
        /// </summary>
        Collect

    }

    /// <summary>
    /// 插件来源
    /// </summary>
    public enum PlugSource
    {

        /// <summary>
        /// Zero means no source; the order sets the int sent as plugSource.
        /// </summary>
        None,
        /// <summary>
        /// OnlineSW
        /// </summary>
        OnlineSW,
        /// <summary>
        /// OffLineSW
        /// </summary>
        OffLineSW,
        /// <summary>
        /// FAPart3D SW
        /// </summary>
        FAPart3DSW,
        /// <summary>
        /// FAPart3DNX
        /// </summary>
        FAPart3DNX,
        /// <summary>
        /// FAPart3DCreo
        /// </summary>
        FAPart3DCreo,

        /// <summary>
        /// Has no set number, so it takes the next value after the members above.
        /// </summary>
        OffLinePatch
    }

    /// <summary>
    /// 日志来源
    /// </summary>
    public enum LogSource
    {
        /// <summary>
        /// Zero means no source; the int is sent as logSource.
        /// </summary>
        None,
        Web,
        Plug
    }

    public enum LogType
    {
        /// <summary>
        /// Members have no set numbers, so the order fixes their values.
        /// </summary>
        Debug,
        Warn,
        Error,
        Info,
        /// <summary>
        /// 打开插件
        /// </summary>
        AppOpen
    }

    /// <summary>
    /// 附件类型
    /// </summary>
    public enum AttatchmentType
    {
        /// <summary>
        /// 不作限制 4种文件类型
        /// </summary>
        No = 0,
        /// <summary>
        /// PDF and ZIP are fixed numbers.
        /// </summary>
        PDF = 1,
        ZIP = 2
    }

    public enum AttributeShowType
    {
        /// <summary>
        /// Same 0/1 pattern as the flags above.
        /// </summary>
        No = 0,
        Yes = 1
    }

    /// <summary>
    /// Order differs from PlugSource: UpdateType starts at OfflineSW as 0 with no None, so casting
    /// between the two changes the meaning.
    /// </summary>
    public enum UpdateType
    {
        /// <summary>
        /// offlineSW
        /// </summary>
        OfflineSW,
        /// <summary>
        /// onlineSW
        /// </summary>
        OnlineSW,
        /// <summary>
        /// faPart3DSW
        /// </summary>
        FAPart3DSW,
        /// <summary>
        /// faPart3DNX
        /// </summary>
        FAPart3DNX,
        /// <summary>
        /// faPart3DCreo
        /// </summary>
        FAPart3DCreo,

        /// <summary>
        /// Has no set number, so it takes the next value after the members above.
        /// </summary>
        OfflinePatch
    }

    /// <summary>
    /// Return goes back; NavigateTo opens a new page.
    /// </summary>
    public enum RefleshType
    {
        Return, 
        NavigateTo
    }
}
