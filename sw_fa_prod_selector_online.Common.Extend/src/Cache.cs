/*
 * Holds process-wide state as public static fields that any code can read or replace: session
 * identifiers, login status and token, cached API responses, favorite lists, add-in details and a
 * publish record. Strings start empty and objects start null, except the lists and the publish
 * record.
 */
using sw_fa_prod_selector_online.Model.APIRes;
using sw_fa_prod_selector_online.Model.Selector;
using System;
using System.Collections.Generic;

namespace sw_fa_prod_selector_online.Common.Extend
{
    public  class Cache
    {
        public static string MerchantId= string.Empty;
        public static string UserId = string.Empty;

        public static string Version = string.Empty;

        public static string Guid = string.Empty;
        public static string Mark = string.Empty;
        /// <summary>
        /// 当前打开子系列选型用户显示用Title
        /// </summary>
        public static string Title = string.Empty;

        /// <summary>
        /// Starts false and Token starts empty, so both read as logged out until assigned.
        /// </summary>
        public static bool Login = false;

        public static string Token = string.Empty;

        public static string CustomerCode = string.Empty;

        /// <summary>
        /// Null until assigned, so readers must check for null before use.
        /// </summary>
        public static ProductSelectionRes ProductSelectionRes = null;

        /// <summary>
        /// 家族属性
        /// </summary>
        public static CategoryInfoRes CategoryInfoRes = null;

        /// <summary>
        /// Both lists start empty rather than null, so they can be enumerated before anything is
        /// loaded.
        /// </summary>
        public static List<ModelCollectListRes> ModelCollectListRes = new List<ModelCollectListRes>();//收藏物理型号
        public static List<ProductCollectRes> productCollectRes = new List<ProductCollectRes>();//收藏订货型号

        public static SWPlugBaseRes swPlugBase = null; //插件的信息

        /// <summary>
        /// 插件基础信息 from the local database (logo, about, terms, website); filled by the add-in's start.
        /// </summary>
        public static PlugBase PlugBase = null;

        /// <summary>
        /// Created at startup, so it is not null before first assignment.
        /// </summary>
        public static PublishRecord PublishRecord= new PublishRecord();//发布记录


    }
}
