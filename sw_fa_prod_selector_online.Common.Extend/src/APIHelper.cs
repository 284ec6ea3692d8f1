/*
 * Wraps the remote selector API as static async calls, one per endpoint. Each call builds a
 * request, posts it and returns the reply either as a deserialized ResDatas or as raw text. Most
 * calls get their base address from App.config through GetDomain, and most stamp the request body
 * with a fresh requestId and sign from GetSign. All traffic goes through one shared static
 * HttpClientHelper. Errors are caught inside each method, usually logged through LogHelper, and
 * turned into null, an empty string or a silent return, so every caller must check what it gets
 * back.
 */
using sw_fa_prod_selector_online.Common.Extend;
using sw_fa_prod_selector_online.Model;
using sw_fa_prod_selector_online.Model.APIReq;
using sw_fa_prod_selector_online.Model.Enumable;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Threading.Tasks;

namespace sw_fa_prod_selector_online.Common.Extend
{
    /// <summary>
    /// Every member is static, so callers use the class without an instance. The only shared state
    /// is the client helper, which all concurrent calls use together.
    /// </summary>
    public class APIHelper
    {
        /// <summary>
        /// One client helper serves every request and download in this class, so changing or
        /// replacing it affects all endpoints at once.
        /// </summary>
        public static HttpClientHelper httpClientHelper = new HttpClientHelper();

        /// <summary>
        /// 获取api配置域名
        /// </summary>
        /// <returns></returns>
        public static string GetDomain()
        {
            // The config file is reopened on every call rather than cached, so an edited
            // App.config takes effect on the next request.
            try
            {
                ProgramPathHelper programPathHelper = new ProgramPathHelper();
                // The config is read from App.config inside the folder returned by GetProgramPath,
                // not from the running process's own config file.
                Configuration configuration = ConfigurationManager.OpenMappedExeConfiguration(new ExeConfigurationFileMap { ExeConfigFilename = programPathHelper.GetProgramPath() + "\\App.config" }, ConfigurationUserLevel.None);

                // If the APIDomain key is absent, the indexer returns null and reading Value
                // throws, which lands in the catch. Endpoint paths are appended straight onto this
                // value with no separator, so it needs a trailing slash: "base/api/" plus
                // "user/login/windowLogin" gives "base/api/user/login/windowLogin".
                string apiDomain = configuration.AppSettings.Settings["APIDomain"].Value;
                return apiDomain;
            }
            catch (Exception ex)
            {
                Common.Extend.LogHelper.WriteLog("APIHelper", "获取域名错误：" + ex.Message, ex, Model.Enumable.LogType.Error);
                // The built-in fallback address keeps requests going after a logged config
                // failure. It is returned, with a new log entry, on every call that fails, not
                // only the first.
                return "https://api.selector-platform.example/api/";
            }
        }

        /// <summary>
        /// api签名
        /// </summary>
        /// <returns></returns>
        public static (string requestId, string sign) GetSign()
        {
            // Measuring from the Unix epoch with UtcNow makes the id independent of the machine's
            // local time zone.
            TimeSpan ts = (DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0));
            // Convert.ToInt64 rounds the double to the nearest whole millisecond instead of
            // truncating it, so 1500.6 ms becomes "1501". Two calls within the same millisecond
            // produce the same id.
            string strRequestId = Convert.ToInt64(ts.TotalMilliseconds).ToString();
            // The sign is computed by CommonHelper.GetMD5 over the request id followed by a fixed
            // key string. The id and sign therefore only match as a pair, and every caller sends
            // both from the same GetSign call.
            string strSign = CommonHelper.GetMD5(strRequestId + "YOUR_APP_KEY");
            return (requestId: strRequestId, sign: strSign);
        }



        #region SW平台

        /// <summary>
        /// 获取token
        /// </summary>
        /// <param name="appId"></param>
        /// <param name="authCode"></param>
        /// <returns></returns>
        public static async Task<ResDatas> GetTokenAsync(string appId, string authCode)
        {
            // Login sends appId and the authorization code as form fields through
            // PostJsonFormDataAsync rather than as a serialized object, and adds no requestId or
            // sign.
            try
            {
                string strDomain = GetDomain();
                string strUrl = strDomain + "user/login/windowLogin";


                Dictionary<string, string> paramsDic = new Dictionary<string, string>();
                paramsDic.Add("appId", appId);
                paramsDic.Add("code", authCode);
                var strRes = await httpClientHelper.PostJsonFormDataAsync(strUrl, paramsDic);

                // A reply that is not valid JSON makes DeserializeObject throw, and that is
                // handled by the same catch as network errors.
                ResDatas resDatas = JsonConvert.DeserializeObject<ResDatas>(strRes);
                return resDatas;
            }
            catch (Exception ex)
            {
                Common.Extend.LogHelper.WriteLog("APIHelper", "获取token失败：" + ex.Message, ex, Model.Enumable.LogType.Error);
            }
            // Null is returned only when the try block failed. A successful call returns whatever
            // JsonConvert produced, which is also null when the reply body is empty.
            return null;
        }

        /// <summary>
        /// SW应用退出
        /// </summary>
        /// <returns></returns>
        public static async Task<ResDatas> LogOutAsync()
        {
            try
            {
                string strDomain = GetDomain();
                string strUrl = strDomain + "user/user/selectorLogout";

                // Logout posts an empty body, so this method adds nothing that identifies the user
                // to the request.
                var strRes = await httpClientHelper.PostJsonAsync(strUrl, string.Empty);

                ResDatas resDatas = JsonConvert.DeserializeObject<ResDatas>(strRes);
                return resDatas;
            }
            catch (Exception ex)
            {
                Common.Extend.LogHelper.WriteLog("APIHelper", "退出登录失败：" + ex.Message, ex, Model.Enumable.LogType.Error);
            }
            return null;
        }

        /// <summary>
        /// 获取SW插件基础信息
        /// </summary>
        /// <returns></returns>
        public static async Task<ResDatas> GetSWPlugBase(string merchantId)
        {
            try
            {
                // The pattern used here repeats through most methods below: get a signature pair,
                // copy it into a request object, serialize the object as the JSON body, post it to
                // the endpoint path under GetDomain, then deserialize the reply into ResDatas.
                var (requestId, sign) = GetSign();
                SWPlugBaseReq swPlugBaseReq = new SWPlugBaseReq
                {
                    requestId = requestId,
                    sign = sign,
                    merchantId = merchantId,
                };

                string strDomain = GetDomain();
                string strUrl = strDomain + "selectorPlug/plugin/pluginBase";

                var strRes = await httpClientHelper.PostJsonAsync(strUrl, JsonConvert.SerializeObject(swPlugBaseReq));

                ResDatas resDatas = JsonConvert.DeserializeObject<ResDatas>(strRes);
                return resDatas;
            }
            catch (Exception ex)
            {
                Common.Extend.LogHelper.WriteLog("APIHelper", "收藏/取消收藏产品：" + ex.Message, ex, Model.Enumable.LogType.Error);
            }
            return null;
        }


        /// <summary>
        /// 获取发布记录
        /// </summary>
        /// <returns></returns>
        public static async Task<ResDatas> GetSWPublishRecord(string merchantId, string applyId)
        {
            try
            {
                // The publish record query sends applyId together with merchantId, both passed
                // through unchecked, so null or empty values reach the server as they are.
                var (requestId, sign) = GetSign();
                SWPublishRecordReq swPublishRecordReq = new SWPublishRecordReq
                {
                    requestId = requestId,
                    sign = sign,
                    merchantId = merchantId,
                    applyId = applyId,
                };

                string strDomain = GetDomain();
                string strUrl = strDomain + "selectorPlug/plugin/publishRecord";

                var strRes = await httpClientHelper.PostJsonAsync(strUrl, JsonConvert.SerializeObject(swPublishRecordReq));

                ResDatas resDatas = JsonConvert.DeserializeObject<ResDatas>(strRes);
                return resDatas;
            }
            catch (Exception ex)
            {
                Common.Extend.LogHelper.WriteLog("APIHelper", "收藏/取消收藏产品：" + ex.Message, ex, Model.Enumable.LogType.Error);
            }
            return null;
        }

        #endregion



        #region IBriremex平台

        /// <summary>
        /// 获取收藏产品
        /// </summary>
        /// <returns></returns>
        public static async Task<ResDatas> GetCollectsAsync(string merchantId, int pageNum = 1, int pageSize = 999)
        {
            try
            {
                // Keyword is always sent empty and systemSource is fixed at 0, so the list is
                // never filtered by text. With the default page 1 and size 999, a single call
                // returns up to 999 collected products.
                var (requestId, sign) = GetSign();
                GetCollectReq collectsReq = new GetCollectReq
                {
                    requestId = requestId,
                    sign = sign,
                    keyword = string.Empty,
                    merchantId = merchantId,
                    systemSource = 0,
                    pageNum = pageNum,
                    pageSize = pageSize,
                };

                string strDomain = GetDomain();
                string strUrl = strDomain + "selector/product/collectList";

                var strRes = await httpClientHelper.PostJsonAsync(strUrl, JsonConvert.SerializeObject(collectsReq));

                ResDatas resDatas = JsonConvert.DeserializeObject<ResDatas>(strRes);
                return resDatas;
            }
            catch (Exception ex)
            {
                Common.Extend.LogHelper.WriteLog("APIHelper", "获取收藏产品：" + ex.Message, ex, Model.Enumable.LogType.Error);
            }
            return null;
        }

        /// <summary>
        /// 收藏/取消收藏产品
        /// </summary>
        /// <returns></returns>
        public static async Task<ResDatas> CollectAsync(CollectStatus collectStatus, string productId)
        {
            try
            {
                var (requestId, sign) = GetSign();
                // The collect status is sent as the enum's integer value in string form: a
                // CollectStatus member whose value is 1 is sent as "1". The same endpoint handles
                // both collecting and uncollecting, depending on that value.
                CollectReq collectReq = new CollectReq
                {
                    requestId = requestId,
                    sign = sign,
                    productId = productId,
                    status = ((int)collectStatus).ToString(),
                    systemSource = 0,
                };

                string strDomain = GetDomain();
                string strUrl = strDomain + "selector/product/collect";

                var strRes = await httpClientHelper.PostJsonAsync(strUrl, JsonConvert.SerializeObject(collectReq));

                ResDatas resDatas = JsonConvert.DeserializeObject<ResDatas>(strRes);
                return resDatas;
            }
            catch (Exception ex)
            {
                Common.Extend.LogHelper.WriteLog("APIHelper", "收藏/取消收藏产品：" + ex.Message, ex, Model.Enumable.LogType.Error);
            }
            return null;
        }

        /// <summary>
        /// 获取型号收藏
        /// </summary>
        /// <param name="merchantId"></param>
        /// <param name="pageSize"></param>
        /// <param name="pageNum"></param>
        /// <returns></returns>
        public static async Task<ResDatas> ModelCollectListAsync(string merchantId, int pageSize = 999, int pageNum = 1)
        {
            // The optional parameters here come in the order pageSize then pageNum, the reverse of
            // GetCollectsAsync. ModelCollectListAsync(id, 2, 50) therefore asks for page 50 with
            // two items per page.
            try
            {
                var (requestId, sign) = GetSign();
                ModelCollectListReq modelCollectListReq = new ModelCollectListReq
                {
                    requestId = requestId,
                    sign = sign,
                    merchantId = merchantId,
                    pageNum = pageNum,
                    pageSize = pageSize,
                };

                string strDomain = GetDomain();
                string strUrl = strDomain + "selector/online/user/modelCollectList";

                var strRes = await httpClientHelper.PostJsonAsync(strUrl, JsonConvert.SerializeObject(modelCollectListReq));

                ResDatas resDatas = JsonConvert.DeserializeObject<ResDatas>(strRes);
                return resDatas;
            }
            catch (Exception ex)
            {
                Common.Extend.LogHelper.WriteLog("APIHelper", "获取收藏型号列表：" + ex.Message, ex, Model.Enumable.LogType.Error);
            }
            return null;
        }

        /// <summary>
        /// 删除型号收藏
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static async Task<ResDatas> ModelCollectDeleteAsync(string id)
        {
            try
            {
                // Only the given id goes with the signature. No merchantId is sent, so the id
                // alone identifies what the server deletes.
                var (requestId, sign) = GetSign();
                ModelCollectDeleteReq modelCollectDeleteReq = new ModelCollectDeleteReq
                {
                    requestId = requestId,
                    sign = sign,
                    id = id
                };

                string strDomain = GetDomain();
                string strUrl = strDomain + "selector/online/user/modelCollectDelete";

                var strRes = await httpClientHelper.PostJsonAsync(strUrl, JsonConvert.SerializeObject(modelCollectDeleteReq));

                ResDatas resDatas = JsonConvert.DeserializeObject<ResDatas>(strRes);
                return resDatas;
            }
            catch (Exception ex)
            {
                Common.Extend.LogHelper.WriteLog("APIHelper", "删除型号收藏：" + ex.Message, ex, Model.Enumable.LogType.Error);
            }
            return null;
        }

        /// <summary>
        /// 添加型号收藏
        /// </summary>
        /// <param name="productId"></param>
        /// <param name="codeName"></param>
        /// <param name="fullModel"></param>
        /// <param name="productCodeModelPatternId"></param>
        /// <returns></returns>
        public static async Task<ResDatas> ModelCollectAsync(string productId, string codeName, string fullModel, string productCodeModelPatternId)
        {
            try
            {
                var (requestId, sign) = GetSign();
                // The four model fields are forwarded unchanged, and the request carries no
                // merchantId, unlike the list call above.
                ModelCollectReq modelCollectReq = new ModelCollectReq
                {
                    requestId = requestId,
                    sign = sign,
                    productId = productId,
                    codeName = codeName,
                    fullModel = fullModel,
                    productCodeModelPatternId = productCodeModelPatternId,
                };

                string strDomain = GetDomain();
                string strUrl = strDomain + "selector/online/productDetails/modelCollect";

                var strRes = await httpClientHelper.PostJsonAsync(strUrl, JsonConvert.SerializeObject(modelCollectReq));

                ResDatas resDatas = JsonConvert.DeserializeObject<ResDatas>(strRes);
                return resDatas;
            }
            catch (Exception ex)
            {
                Common.Extend.LogHelper.WriteLog("APIHelper", "删除型号收藏：" + ex.Message, ex, Model.Enumable.LogType.Error);
            }
            return null;
        }
        /// <summary>
        /// 全局查询
        /// </summary>
        /// <param name="paramString"></param>
        /// <param name="merchantId"></param>
        /// <param name="brandId"></param>
        /// <param name="pageNum"></param>
        /// <param name="pageSize"></param>
        /// <returns></returns>
        public static async Task<ResDatas> GlobalSearchAsync(string paramString, string merchantId, string brandId = "", string pageNum = "1", string pageSize = "20")
        {
            try
            {
                // Paging values are strings here, so the defaults "1" and "20" reach the server as
                // written and numeric callers must convert them. An omitted brandId is still sent,
                // as its default value, rather than left out of the body.
                var (requestId, sign) = GetSign();
                GlobalSearchProductReq globalSearchProductReq = new GlobalSearchProductReq
                {
                    requestId = requestId,
                    sign = sign,
                    paramString = paramString,
                    merchantId = merchantId,
                    brandId = brandId,
                    pageNum = pageNum,
                    pageSize = pageSize,
                };

                string strDomain = GetDomain();
                string strUrl = strDomain + "selector/global/search/entrance";

                // Search, plus the product, category, statistics and package calls below it, all
                // post through PostJsonWithoutTokenAsync. Most of the account and collection calls
                // above use PostJsonAsync instead.
                var strRes = await httpClientHelper.PostJsonWithoutTokenAsync(strUrl, JsonConvert.SerializeObject(globalSearchProductReq));

                ResDatas resDatas = JsonConvert.DeserializeObject<ResDatas>(strRes);
                return resDatas;
            }
            catch (Exception ex)
            {
                Common.Extend.LogHelper.WriteLog("APIHelper", "：" + ex.Message, ex, Model.Enumable.LogType.Error);
            }
            return null;
        }

        /// <summary>
        /// 获取产品选型信息
        /// </summary>
        /// <param name="productId"></param>
        /// <returns></returns>
        public static async Task<ResDatas> GetProductSelectionAsync(string productId)
        {
            try
            {
                // Product selection and product info both build a ProductDetailsReq with only
                // productId and differ only in endpoint path, so a change to that request type
                // affects both calls.
                var (requestId, sign) = GetSign();
                ProductDetailsReq productDetailsReq = new ProductDetailsReq
                {
                    requestId = requestId,
                    sign = sign,
                    productId = productId,
                };

                string strDomain = GetDomain();
                string strUrl = strDomain + "selector/productDetails/productSelection";

                var strRes = await httpClientHelper.PostJsonWithoutTokenAsync(strUrl, JsonConvert.SerializeObject(productDetailsReq));

                ResDatas resDatas = JsonConvert.DeserializeObject<ResDatas>(strRes);
                return resDatas;
            }
            catch (Exception ex)
            {
                Common.Extend.LogHelper.WriteLog("APIHelper", "获取产品选型信息：" + ex.Message, ex, Model.Enumable.LogType.Error);
            }
            return null;
        }

        /// <summary>
        /// 获取产品信息
        /// </summary>
        /// <param name="productId"></param>
        /// <returns></returns>
        public static async Task<ResDatas> GetProductInfoAsync(string productId)
        {
            try
            {
                var (requestId, sign) = GetSign();
                ProductDetailsReq productDetailsReq = new ProductDetailsReq
                {
                    requestId = requestId,
                    sign = sign,
                    productId = productId,
                };

                string strDomain = GetDomain();
                string strUrl = strDomain + "selector/productDetails/productInfo";

                var strRes = await httpClientHelper.PostJsonWithoutTokenAsync(strUrl, JsonConvert.SerializeObject(productDetailsReq));

                ResDatas resDatas = JsonConvert.DeserializeObject<ResDatas>(strRes);
                return resDatas;
            }
            catch (Exception ex)
            {
                Common.Extend.LogHelper.WriteLog("APIHelper", "获取产品信息：" + ex.Message, ex, Model.Enumable.LogType.Error);
            }
            return null;
        }

        /// <summary>
        /// 获取目录树
        /// </summary>
        /// <param name="merchantId"></param>
        /// <returns></returns>
        public static async Task<ResDatas> GetCategorysAsync(string merchantId)
        {
            try
            {
                GetSign();
                // This body sets merchantId only. No requestId or sign is assigned on the request
                // object that gets serialized.
                GetCategorysReq categorysReq = new GetCategorysReq
                {
                    merchantId = merchantId
                };

                string strDomain = GetDomain();
                string strUrl = strDomain + "selector/category/onlineCategory";

                var strRes = await httpClientHelper.PostJsonWithoutTokenAsync(strUrl, JsonConvert.SerializeObject(categorysReq));

                ResDatas resDatas = JsonConvert.DeserializeObject<ResDatas>(strRes);
                return resDatas;
            }
            catch (Exception ex)
            {
                Common.Extend.LogHelper.WriteLog("APIHelper", "获取目录树：" + ex.Message, ex, Model.Enumable.LogType.Error);
            }
            return null;
        }

        /// <summary>
        /// 根据目录ID查询
        /// </summary>
        /// <param name="merchantId"></param>
        /// <param name="brandId"></param>
        /// <param name="categoryId"></param>
        /// <param name="pageNum"></param>
        /// <param name="pageSize"></param>
        /// <returns></returns>
        public static async Task<ResDatas> QueryByCategoryIdAsync(string merchantId, string brandId, string categoryId, int pageNum, int pageSize)
        {
            try
            {
                GetSign();
                // Paging values are ints here, unlike the string paging in GlobalSearchAsync. As
                // with the category tree, only these five values are assigned, with no requestId
                // or sign.
                QueryByCategoryIdReq queryByCategoryIdReq = new QueryByCategoryIdReq
                {
                    merchantId = merchantId,
                    brandId = brandId,
                    categoryId = categoryId,
                    pageNum = pageNum,
                    pageSize = pageSize,
                };

                string strDomain = GetDomain();
                string strUrl = strDomain + "selector/category/queryByCategoryId";

                var strRes = await httpClientHelper.PostJsonWithoutTokenAsync(strUrl, JsonConvert.SerializeObject(queryByCategoryIdReq));

                ResDatas resDatas = JsonConvert.DeserializeObject<ResDatas>(strRes);
                return resDatas;
            }
            catch (Exception ex)
            {
                Common.Extend.LogHelper.WriteLog("APIHelper", "QueryByCategoryIdAsync：" + ex.Message, ex, Model.Enumable.LogType.Error);
            }
            return null;
        }

        /// <summary>
        /// 跳转购买链接
        /// </summary>
        /// <param name="goShoppingReq"></param>
        /// <returns></returns>
        public static async Task<ResDatas> GoShoppingAsync(GoShoppingReq goShoppingReq)
        {
            try
            {
                // The signature is written into the caller's own object, so the passed-in request
                // is changed and keeps these values after the call returns. Passing the same
                // object to a later call stamps it again.
                var (requestId, sign) = GetSign();
                goShoppingReq.requestId = requestId;
                goShoppingReq.sign = sign;

                string strDomain = GetDomain();
                string strUrl = strDomain + "selector/productDetails/goShopping";

                var strRes = await httpClientHelper.PostJsonWithoutTokenAsync(strUrl, JsonConvert.SerializeObject(goShoppingReq));

                ResDatas resDatas = JsonConvert.DeserializeObject<ResDatas>(strRes);
                return resDatas;
            }
            catch (Exception ex)
            {
                Common.Extend.LogHelper.WriteLog("APIHelper", "跳转产品链接：" + ex.Message, ex, Model.Enumable.LogType.Error);
            }
            return null;
        }

        /// <summary>
        /// 获取驱动器参数
        /// </summary>
        /// <param name="packageBuilderParamReq"></param>
        /// <returns></returns>
        public static async Task<ResDatas> GetBuilderParamAsync(PackageBuilderParamReq packageBuilderParamReq)
        {
            try
            {
                // Like GoShoppingAsync, this overwrites requestId and sign on the caller's request
                // before serializing it. Every other field is sent exactly as the caller filled it
                // in.
                var (requestId, sign) = GetSign();
                packageBuilderParamReq.requestId = requestId;
                packageBuilderParamReq.sign = sign;
                string strDomain = GetDomain();
                string strUrl = strDomain + "selector/productDetails/packageBuilderParam";

                var strRes = await httpClientHelper.PostJsonWithoutTokenAsync(strUrl, JsonConvert.SerializeObject(packageBuilderParamReq));

                ResDatas resDatas = JsonConvert.DeserializeObject<ResDatas>(strRes);
                return resDatas;
            }
            catch (Exception ex)
            {
                Common.Extend.LogHelper.WriteLog("APIHelper", "获取驱动参数：" + ex.Message, ex, Model.Enumable.LogType.Error);
            }
            return null;
        }

        /// <summary>
        /// 下载模型文件
        /// </summary>
        /// <param name="ossUrl"></param>
        /// <param name="toPath"></param>
        /// <returns></returns>
        public static async Task DownLoadModelAsync(string ossUrl, string toPath)
        {
            try
            {
                // The target folder is created first so the download has somewhere to write. If
                // toPath has no directory part, GetDirectoryName yields null or an empty string,
                // CreateDirectory throws, and the catch logs the error before any download starts.
                Directory.CreateDirectory(Path.GetDirectoryName(toPath));

                string strDomain = GetDomain();
                // The file is fetched through the API's own download endpoint, with ossUrl
                // concatenated as given as the query value, rather than from ossUrl directly.
                string strUrl = strDomain + "selector/uploadFile/downBuilderUrl?ossUrl=" + ossUrl;

                await httpClientHelper.DownLoadAsync(strUrl, toPath);

                Common.Extend.LogHelper.WriteLog("APIHelper", $"DownLoadModelAsync：{DateTime.Now}", null, Model.Enumable.LogType.Info);
            }
            catch (Exception ex)
            {
                // The failure log includes both paths. The task completes normally whether or not
                // the download worked, so awaiting it does not reveal a failure.
                Common.Extend.LogHelper.WriteLog("APIHelper", "下载模型失败：" + ex.Message + "--ossUrl:" + ossUrl + "--toPath:" + toPath, ex, Model.Enumable.LogType.Error);
            }
        }

        /// <summary>
        /// 约束校验
        /// </summary>
        /// <param name="constraintCheckReq"></param>
        /// <returns></returns>
        public static async Task<ResDatas> ConstraintCheckAsync(ConstraintCheckReq constraintCheckReq)
        {
            try
            {
                var (requestId, sign) = GetSign();
                constraintCheckReq.requestId = requestId;
                constraintCheckReq.sign = sign;
                string strDomain = GetDomain();
                string strUrl = strDomain + "selector/productDetails/constraintCheck";

                var strRes = await httpClientHelper.PostJsonWithoutTokenAsync(strUrl, JsonConvert.SerializeObject(constraintCheckReq));

                ResDatas resDatas = JsonConvert.DeserializeObject<ResDatas>(strRes);
                return resDatas;
            }
            catch (Exception ex)
            {
                Common.Extend.LogHelper.WriteLog("APIHelper", "参数校验：" + ex.Message, ex, Model.Enumable.LogType.Error);
            }
            return null;
        }

        /// <summary>
        /// 选型统计
        /// </summary>
        /// <param name="merchantId"></param>
        /// <param name="fullModel"></param>
        /// <param name="productId"></param>
        /// <param name="modelPattern"></param>
        /// <param name="val"></param>
        /// <param name="versionId"></param>
        /// <param name="codeName"></param>
        /// <returns></returns>
        public static async Task<string> CountSelectedRecordAsync(string merchantId, string fullModel, string productId, string modelPattern, string val, string versionId, string codeName)
        {
            try
            {
                // dataSource is always UpdateType.OnlineSW converted to its integer value. The
                // other fields are copied from the parameters unchanged.
                var (requestId, sign) = GetSign();
                CountSelectedRecordReq countSelectedRecordReq = new CountSelectedRecordReq
                {
                    requestId = requestId,
                    sign = sign,
                    merchantId = merchantId,
                    fullModel = fullModel,
                    productId = productId,
                    dataSource = (int)UpdateType.OnlineSW,
                    modelPattern = modelPattern,
                    val = val,
                    versionId = versionId,
                    codeName = codeName,
                };
                string strDomain = GetDomain();
                string strUrl = strDomain + "selector/plugin/countSelectedRecord";

                var strRes = await httpClientHelper.PostJsonWithoutTokenAsync(strUrl, JsonConvert.SerializeObject(countSelectedRecordReq));
                // The raw response text is returned without deserializing, and string.Empty is
                // returned after a failure. An empty result can therefore mean either an error or
                // an empty reply.
                return strRes;
            }
            catch (Exception ex)
            {
                Common.Extend.LogHelper.WriteLog("APIHelper", "选型统计：" + ex.Message, ex, Model.Enumable.LogType.Error);
            }
            return string.Empty;
        }


        /// <summary>
        /// 安装统计
        /// </summary>
        /// <param name="id"></param>
        /// <param name="merchantId"></param>
        /// <returns></returns>
        public static async Task<string> NumberOfVersionInstallationsAsync(string id, string merchantId)
        {
            try
            {
                // Like the selection statistics above, this returns the server's raw text, or
                // string.Empty after a logged failure.
                var (requestId, sign) = GetSign();
                NumberOfVersionInstallationsReq numberOfVersionInstallationsReq = new NumberOfVersionInstallationsReq
                {
                    requestId = requestId,
                    sign = sign,
                    merchantId = merchantId,
                    id = id
                };
                string strDomain = GetDomain();
                string strUrl = strDomain + "selector/plugin/numberOfVersionInstallations";

                var strRes = await httpClientHelper.PostJsonWithoutTokenAsync(strUrl, JsonConvert.SerializeObject(numberOfVersionInstallationsReq));
                return strRes;
            }
            catch (Exception ex)
            {
                Common.Extend.LogHelper.WriteLog("APIHelper", "安装统计：" + ex.Message, ex, Model.Enumable.LogType.Error);
            }
            return string.Empty;
        }

        /// <summary>
        /// 保存日志
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="plugSource"></param>
        /// <param name="plugVersionId"></param>
        /// <param name="logSource"></param>
        /// <param name="errorMsg"></param>
        /// <param name="stackMsg"></param>
        /// <returns></returns>
        public static async Task<string> SaveLogAsync(string userId, int plugSource, string plugVersionId, int logSource, string errorMsg, string stackMsg)
        {
            // This method works around GetDomain and LogHelper. It reads APIDomain itself, so a
            // missing key gets no fallback address, and its catch is empty, so any failure returns
            // string.Empty with nothing written anywhere.
            try
            {
                var (requestId, sign) = GetSign();
                SaveLogReq saveLogReq = new SaveLogReq()
                {
                    requestId = requestId,
                    sign = sign,
                    userId = userId,
                    plugSource = plugSource,
                    plugVersionId = plugVersionId,
                    logSource = logSource,
                    errorMsg = errorMsg,
                    stackMsg = stackMsg,
                };

                ProgramPathHelper programPathHelper = new ProgramPathHelper();
                Configuration configuration = ConfigurationManager.OpenMappedExeConfiguration(new ExeConfigurationFileMap { ExeConfigFilename = programPathHelper.GetProgramPath() + "\\App.config" }, ConfigurationUserLevel.None);

                string strDomain = configuration.AppSettings.Settings["APIDomain"].Value;
                string strUrl = strDomain + "selector/plugLog/saveLog";

                var strRes = await httpClientHelper.PostJsonWithoutTokenAsync(strUrl, JsonConvert.SerializeObject(saveLogReq), false);
                return strRes;
            }
            catch
            {
            }
            return string.Empty;
        }

        /// <summary>
        /// 获取最新包
        /// </summary>
        /// <returns></returns>
        public static async Task<ResDatas> QueryUpdatePackageListAsync()
        {
            try
            {
                // The merchantId comes from Cache.MerchantId rather than from a parameter, so it
                // has to be set before this call or the request carries whatever Cache currently
                // holds. The type is fixed at 1.
                var (requestId, sign) = GetSign();
                QueryUpdatePackageListReq queryUpdatePackageListReq = new QueryUpdatePackageListReq
                {
                    requestId = requestId,
                    sign = sign,
                    type = 1,
                    merchantId = Cache.MerchantId,
                };

                string strDomain = GetDomain();
                string strUrl = strDomain + "selectorPlug/plugPackage/queryUpdatePackageList";

                var strRes = await httpClientHelper.PostJsonWithoutTokenAsync(strUrl, JsonConvert.SerializeObject(queryUpdatePackageListReq));
                // The reply is deserialized here as ResDatas, unlike the statistics calls, which
                // hand back raw text.
                ResDatas resDatas = JsonConvert.DeserializeObject<ResDatas>(strRes);
                return resDatas;
            }
            catch (Exception ex)
            {
                Common.Extend.LogHelper.WriteLog("APIHelper", "获取最新更新包：" + ex.Message, ex, Model.Enumable.LogType.Error);
            }
            return null;
        }

        /// <summary>
        /// 下载封装文件
        /// </summary>
        /// <param name="fromPath"></param>
        /// <param name="toPath"></param>
        /// <returns></returns>
        public static async Task DownLoadAsync(string fromPath, string toPath)
        {
            try
            {
                // fromPath is used as the complete URL with no domain prefix, and no folder is
                // created for toPath, unlike DownLoadModelAsync. As there, a failure is only
                // logged and the task still completes normally.
                await httpClientHelper.DownLoadAsync(fromPath, toPath);

                Common.Extend.LogHelper.WriteLog("APIHelper", $"DownLoadAsync：{DateTime.Now}", null, Model.Enumable.LogType.Info);
            }
            catch (Exception ex)
            {
                Common.Extend.LogHelper.WriteLog("APIHelper", "下载最新更新包：" + ex.Message, ex, Model.Enumable.LogType.Error);
            }
        }

        /// <summary>
        /// Fetches merchant details for merchantId. The body is a GetCategorysReq carrying
        /// requestId, sign and merchantId, posted through PostJsonWithoutTokenAsync. The reply is
        /// returned as ResDatas, or null after a logged failure.
        /// </summary>
        public static async Task<ResDatas> GetMerchantInfoAsync(string merchantId)
        {
            try
            {
                var (requestId, sign) = GetSign();
                GetCategorysReq getMerchantInfoReq = new GetCategorysReq
                {
                    requestId = requestId,
                    sign = sign,
                    merchantId = merchantId,
                };

                string strDomain = GetDomain();
                string strUrl = strDomain + "selector/merchant/queryMerchantInfo";


                var strRes = await httpClientHelper.PostJsonWithoutTokenAsync(strUrl, JsonConvert.SerializeObject(getMerchantInfoReq));
                ResDatas resDatas = JsonConvert.DeserializeObject<ResDatas>(strRes);
                return resDatas;
            }
            catch (Exception ex)
            {
                Common.Extend.LogHelper.WriteLog("APIHelper", "获取商家信息：" + ex.Message, ex, Model.Enumable.LogType.Error);
            }
            return null;
        }
        #endregion
    }
}
