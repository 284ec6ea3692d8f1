using System;
using System.ComponentModel;

namespace sw_fa_prod_selector_online.Model.Enumable
{
    /// <summary>
    /// Names of config values; the members have no set numbers, so inserting one shifts those after
    /// it.
    /// </summary>
    public enum ConfigType
    {
        /// <summary>
        /// Domain of the web API.
        /// </summary>
        APIDomain,
        /// <summary>
        /// faPart
        /// </summary>
        FaPart,
        /// <summary>
        /// 服务条款
        /// </summary>
        Terms,
        /// <summary>
        /// 官方网站
        /// </summary>
        OfficialWebsite,
        /// <summary>
        ///     登录地址
        /// </summary>
        LoginUrl, Merchant
    }

    /// <summary>
    /// Values match the numeric type codes, so keep them fixed.
    /// </summary>
    public enum AttributeValueType
    {
        /// <summary>
        /// Zero means no value type.
        /// </summary>
        No = 0,
        /// <summary>
        /// 特定值
        /// </summary>
        Specific = 1,
        /// <summary>
        ///  范围型
        /// </summary>
        Range = 2,
        /// <summary>
        ///  是/否
        /// </summary>
        BoolVal = 3,
        /// <summary>
        ///  表达式
        /// </summary>
        Expression = 4,
        /// <summary>
        /// 单选
        /// </summary>
        Single = 5,
        /// <summary>
        /// 输入框型
        /// </summary>
        InputBox = 6
    }

    /// <summary>
    /// Mirrors the 0/1 flags of the API.
    /// </summary>
    public enum AdditionalType
    {
        No = 0,
        Yes = 1
    }

    /// <summary>
    /// Same 0/1 pattern as the flag above.
    /// </summary>
    public enum IswithAttributeType
    {
        No = 0,
        Yes = 1
    }

    /// <summary>
    /// Same 0/1 pattern as the flag above.
    /// </summary>
    public enum ModelAttributeType
    {
        No = 0,
        Yes = 1
    }
    /// <summary>
    /// 建模参数类型
    /// </summary>
    public enum BuilderParamType
    {
        /// <summary>
        /// 职能器件
        /// </summary>
        [Description("dim")]
        Dim ,
        /// <summary>
        /// 标准库件
        /// </summary>
        [Description("standardLib")]
        StandardLib,
        /// <summary>
        /// 关键变量
        /// </summary>
        [Description("keyVar")]
        KeyVar,
        /// <summary>
        /// 变量
        /// </summary>
        [Description("var")]
        Var,
        /// <summary>
        /// 关键配置
        /// </summary>
        [Description("keyConfig")]
        KeyConfig,
        /// <summary>
        /// 配置
        /// </summary>
        [Description("config")]
        Config,
        /// <summary>
        /// 数组
        /// </summary>
        [Description("arrayC")]
        ArrayC,
        /// <summary>
        /// 临时参数/显示隐藏标志
        /// </summary>
        [Description("visiable")]
        Visiable,
        /// <summary>
        /// 组显示隐藏标志
        /// </summary>
        [Description("groupVisiable")]
        GroupVisiable,
        /// <summary>
        /// 输出材料明细
        /// </summary>
        [Description("material")]
        Material,
        /// <summary>
        /// 找子模型路径表
        /// </summary>
        [Description("subModel")]
        SubModel
    }

    /// <summary>
    /// 文件夹类型，总文件夹下有对应文件夹
    /// </summary>
    public enum ModelFloderType
    {
        /// <summary>
        /// 生成模型文件夹
        /// </summary>
        BuildFile = 1,
        /// <summary>
        /// 子模型解压文件夹
        /// </summary>
        ExtractFile = 2,
        /// <summary>
        /// 插入的零件文件夹
        /// </summary>
        InsertTemp = 3,
        /// <summary>
        /// 模型预览文件夹
        /// </summary>
        Model = 4,
        /// <summary>
        /// PDF文件夹
        /// </summary>
        PreviewPDF = 5,
        /// <summary>
        /// 模型缓存文件夹
        /// </summary>
        模型缓存文件夹,
        /// <summary>
        /// 模型插件文件夹
        /// </summary>
        模型插件,
        /// <summary>
        /// 临时模型文件夹
        /// </summary>
        临时模型文件夹,
        /// <summary>
        /// 语音文件夹
        /// </summary>
        语音文件夹
    }
}
