// Stand-in for the merchant's selection service (the paths APIHelper calls under /api/), its sign-in page
// and its file storage, none of which can be had here. A small HttpListener server on 127.0.0.1 working on
// the data in selector-data.json: catalogue queries filter it, favourites and tokens are kept per token,
// signed calls are checked, uploads are kept in memory and served back.
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace SelectorService
{
    public class Server
    {
        /// <summary>The key APIHelper.GetSign signs with: sign = MD5(requestId + key).</summary>
        private const string SignKey = "YOUR_APP_KEY";

        /// <summary>http://127.0.0.1:port, without a slash at the end.</summary>
        public readonly string Base;
        public readonly Dictionary<string, JObject> Tokens = new Dictionary<string, JObject>();
        private readonly Dictionary<string, List<JObject>> ProductCollects = new Dictionary<string, List<JObject>>();
        private readonly Dictionary<string, List<JObject>> ModelCollects = new Dictionary<string, List<JObject>>();
        public readonly ConcurrentQueue<JObject> Logs = new ConcurrentQueue<JObject>();
        public readonly ConcurrentQueue<JObject> SelectedRecords = new ConcurrentQueue<JObject>();
        private readonly Dictionary<string, int> Installs = new Dictionary<string, int>();
        /// <summary>Uploaded files by "id/filename".</summary>
        public readonly ConcurrentDictionary<string, byte[]> Files = new ConcurrentDictionary<string, byte[]>();

        private readonly Dictionary<string, JObject> authCodes = new Dictionary<string, JObject>();
        private readonly HttpListener listener = new HttpListener();
        private readonly JObject data;
        private readonly string filesDir;
        private readonly object gate = new object();
        private readonly Dictionary<string, (bool token, bool signed, Func<JObject, string, object> handle)> routes;
        private int nextId = 1;

        private class ApiError : Exception
        {
            public readonly int Code;
            public ApiError(int code, string msg) : base(msg) { Code = code; }
        }

        public Server(int port, string dataFile)
        {
            Base = "http://127.0.0.1:" + port;
            data = JObject.Parse(File.ReadAllText(dataFile).Replace("{base}", Base));
            filesDir = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(dataFile)), "selector-files");
            routes = new Dictionary<string, (bool, bool, Func<JObject, string, object>)>
            {
                ["user/user/selectorLogout"] = (true, false, (b, t) => { Tokens.Remove(t); return null; }),
                ["selectorPlug/plugin/pluginBase"] = (true, true, (b, t) => ((JArray)data["plugBases"]).FirstOrDefault(p => S(p, "merchantId") == S(b, "merchantId")) ?? throw new ApiError(404, "no plug-in of this merchant")),
                ["selectorPlug/plugin/publishRecord"] = (true, true, (b, t) => ((JArray)data["publishRecords"]).LastOrDefault(p => S(p, "merchantId") == S(b, "merchantId") && (S(b, "applyId") == null || S(p, "applyId") == S(b, "applyId"))) ?? throw new ApiError(404, "no publish record of this plug-in")),
                ["selector/merchant/queryMerchantInfo"] = (false, true, (b, t) => Merchant(S(b, "merchantId"))),
                ["selector/category/onlineCategory"] = (false, false, (b, t) => OnlineCategory(S(b, "merchantId"))),
                ["selector/category/queryByCategoryId"] = (false, false, (b, t) => QueryByCategoryId(b)),
                ["selector/global/search/entrance"] = (false, true, (b, t) => GlobalSearch(b)),
                ["selector/productDetails/productInfo"] = (false, true, (b, t) => ProductInfo(Product(S(b, "productId")))),
                ["selector/productDetails/productSelection"] = (false, true, (b, t) => Selection(S(Product(S(b, "productId")), "id"))),
                ["selector/product/collectList"] = (true, true, (b, t) => CollectList(b, t)),
                ["selector/product/collect"] = (true, true, (b, t) => Collect(b, t)),
                ["selector/online/user/modelCollectList"] = (true, true, (b, t) => ModelCollectList(b, t)),
                ["selector/online/productDetails/modelCollect"] = (true, true, (b, t) => ModelCollect(b, t)),
                ["selector/online/user/modelCollectDelete"] = (true, true, (b, t) => ModelCollectDelete(b, t)),
                ["selector/productDetails/goShopping"] = (false, true, (b, t) => GoShopping(b)),
                ["selector/productDetails/packageBuilderParam"] = (false, true, (b, t) => BuilderParam(b)),
                ["selector/productDetails/constraintCheck"] = (false, true, (b, t) => ConstraintCheck(b)),
                ["selector/plugin/countSelectedRecord"] = (false, true, (b, t) => Record(SelectedRecords, b)),
                ["selector/plugin/numberOfVersionInstallations"] = (false, true, (b, t) => Installs[S(b, "id")] = (Installs.TryGetValue(S(b, "id"), out int n) ? n : 0) + 1),
                ["selector/plugLog/saveLog"] = (false, true, (b, t) => Record(Logs, b)),
                ["selectorPlug/plugPackage/queryUpdatePackageList"] = (false, true, (b, t) => new JArray(((JArray)data["updatePackages"]).Where(p => S(p, "merchantId") == S(b, "merchantId") && (int?)p["type"] == (int?)b["type"]))),
            };
        }

        public void Start()
        {
            listener.Prefixes.Add(Base + "/");
            listener.Start();
            Task.Run(async () =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext ctx;
                    try { ctx = await listener.GetContextAsync(); } catch { return; }
                    _ = Task.Run(() => Handle(ctx));
                }
            });
        }

        public void Stop()
        {
            listener.Stop();
            listener.Close();
        }

        private void Handle(HttpListenerContext ctx)
        {
            var req = ctx.Request;
            string path = req.Url.AbsolutePath;
            try
            {
                byte[] body;
                using (var ms = new MemoryStream()) { req.InputStream.CopyTo(ms); body = ms.ToArray(); }
                if (path == "/login")
                    Send(ctx, 200, "text/html", Encoding.UTF8.GetBytes("<!DOCTYPE html><html><head><meta charset=\"utf-8\"><title>Sign in</title></head><body>"
                        + "<form method=\"post\" action=\"/login/with-password\"><input name=\"account\"> <input name=\"password\" type=\"password\"> <button>Sign in</button></form></body></html>"));
                else if (path == "/login/with-password")
                    SendJson(ctx, SignIn(Form(Encoding.UTF8.GetString(body))));
                else if (path.StartsWith("/files/"))
                    SendFile(ctx, path);
                else if (path == "/api/selector/uploadFile/downBuilderUrl")
                    SendFile(ctx, new Uri(req.QueryString["ossUrl"]).AbsolutePath);
                else if (path == "/api/file/upload")
                    SendJson(ctx, Upload(body, req.ContentType));
                else if (path == "/api/user/login/windowLogin")
                    SendJson(ctx, Envelope(() => WindowLogin(Form(Encoding.UTF8.GetString(body)))));
                else if (path.StartsWith("/api/") && routes.TryGetValue(path.Substring(5), out var route))
                {
                    var json = body.Length == 0 ? new JObject() : JObject.Parse(Encoding.UTF8.GetString(body));
                    string token = req.Headers["token"];
                    SendJson(ctx, Envelope(() =>
                    {
                        if (route.token && (string.IsNullOrEmpty(token) || !Tokens.ContainsKey(token))) throw new ApiError(1009, "token invalid");
                        if (route.signed && S(json, "sign") != MD5(S(json, "requestId") + SignKey)) throw new ApiError(401, "sign invalid");
                        return route.handle(json, token);
                    }));
                }
                else
                    Send(ctx, 404, "text/plain", Encoding.UTF8.GetBytes("not found"));
            }
            catch (Exception ex)
            {
                try { Send(ctx, 500, "text/plain", Encoding.UTF8.GetBytes(ex.Message)); } catch { }
            }
        }

        /// <summary>The ResDatas envelope: code, msg, data, success.</summary>
        private JObject Envelope(Func<object> handle)
        {
            try
            {
                object result;
                lock (gate) result = handle();
                return new JObject { ["code"] = 200, ["msg"] = "ok", ["data"] = result == null ? null : JToken.FromObject(result), ["success"] = true };
            }
            catch (ApiError e)
            {
                return new JObject { ["code"] = e.Code, ["msg"] = e.Message, ["data"] = null, ["success"] = false };
            }
        }

        private static void Send(HttpListenerContext ctx, int status, string type, byte[] bytes)
        {
            ctx.Response.StatusCode = status;
            ctx.Response.ContentType = type;
            ctx.Response.ContentLength64 = bytes.Length;
            ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
            ctx.Response.Close();
        }

        private static void SendJson(HttpListenerContext ctx, JObject reply) => Send(ctx, 200, "application/json; charset=utf-8", Encoding.UTF8.GetBytes(reply.ToString(Formatting.None)));

        private void SendFile(HttpListenerContext ctx, string path)
        {
            string key = Uri.UnescapeDataString(path.Substring("/files/".Length));
            string disk = Path.Combine(filesDir, key);
            if (Files.TryGetValue(key, out var bytes) || (File.Exists(disk) && (bytes = File.ReadAllBytes(disk)) != null))
                Send(ctx, 200, "application/octet-stream", bytes);
            else
                Send(ctx, 404, "text/plain", Encoding.UTF8.GetBytes("no such file"));
        }

        #region sign-in

        private JObject SignIn(Dictionary<string, string> form)
        {
            var user = ((JArray)data["users"]).FirstOrDefault(u => S(u, "account") == Get(form, "account") && S(u, "password") == Get(form, "password"));
            if (user == null) return new JObject { ["success"] = false, ["code"] = 401, ["data"] = null };
            string code = Guid.NewGuid().ToString("N");
            lock (gate) authCodes[code] = (JObject)user;
            return new JObject
            {
                ["success"] = true,
                ["code"] = 200,
                ["data"] = new JObject { ["appId"] = S(data, "appId"), ["authCode"] = code, ["submitCustomerCode"] = S(user, "customerCode") },
            };
        }

        /// <summary>Trades an auth code, once, for a token.</summary>
        private object WindowLogin(Dictionary<string, string> form)
        {
            string code = Get(form, "code") ?? string.Empty;
            if (Get(form, "appId") != S(data, "appId") || !authCodes.TryGetValue(code, out var user)) throw new ApiError(401, "invalid auth code");
            authCodes.Remove(code);
            string token = Guid.NewGuid().ToString("N");
            Tokens[token] = user;
            return token;
        }

        #endregion

        #region catalogue

        private IEnumerable<JToken> Products() => (JArray)data["products"];
        private IEnumerable<JToken> Categories() => (JArray)data["categories"];

        private JToken Product(string id) => Products().FirstOrDefault(p => S(p, "id") == id) ?? throw new ApiError(404, "no such product");

        private JToken Brand(string id) => ((JArray)data["brands"]).FirstOrDefault(b => S(b, "id") == id);

        private JToken Merchant(string id) => S(data["merchant"], "id") == id ? data["merchant"] : throw new ApiError(404, "no such merchant");

        private JToken Selection(string productId) => data["selections"][productId]
            ?? new JObject { ["attributeConstraintList"] = new JArray(), ["productCodeAttributeList"] = new JArray(), ["codePatterLineVOList"] = new JArray(), ["additionalList"] = new JArray() };

        private object OnlineCategory(string merchantId)
        {
            var merchant = Merchant(merchantId);
            var brands = ((JArray)data["brands"]).Where(b => S(b, "merchantId") == merchantId).ToList();
            return new JObject
            {
                ["merchant"] = merchant,
                ["brand"] = new JArray(brands),
                ["category"] = new JArray(Categories().Where(c => brands.Any(b => S(b, "id") == S(c, "brandId")))),
                ["product"] = new JArray(Products().Where(p => S(p, "merchantId") == merchantId)),
            };
        }

        /// <summary>A category's child categories and its own products.</summary>
        private object QueryByCategoryId(JObject b)
        {
            string brandId = S(b, "brandId"), categoryId = S(b, "categoryId");
            bool Brand(JToken t) => string.IsNullOrEmpty(brandId) || S(t, "brandId") == brandId;
            var products = Products().Where(p => S(p, "categoryId") == categoryId && S(p, "merchantId") == S(b, "merchantId") && Brand(p)).ToList();
            return new JObject
            {
                ["category"] = new JArray(Categories().Where(c => S(c, "pid") == categoryId && Brand(c)).Select(c => new JObject
                {
                    ["id"] = c["id"], ["brandId"] = c["brandId"], ["name"] = c["name"], ["path"] = c["imagePath"], ["is3d"] = Has3d(S(c, "id")) ? 1 : 0,
                })),
                ["productList"] = new JArray(Page(products, b).Select(p => new JObject
                {
                    ["id"] = p["id"], ["name"] = p["name"], ["pid"] = p["categoryId"], ["productNum"] = p["productNum"], ["path"] = p["path"],
                })),
                ["total"] = products.Count,
            };
        }

        private bool Has3d(string categoryId) =>
            Products().Any(p => S(p, "categoryId") == categoryId && data["builds"][S(p, "id")] != null)
            || Categories().Any(c => S(c, "pid") == categoryId && Has3d(S(c, "id")));

        /// <summary>Matches the text against product names and order codes; a code hit names the code and the text.</summary>
        private object GlobalSearch(JObject b)
        {
            string text = (S(b, "paramString") ?? string.Empty).Trim();
            var hits = new List<JObject>();
            foreach (var p in Products().Where(p => S(p, "merchantId") == S(b, "merchantId") && (string.IsNullOrEmpty(S(b, "brandId")) || S(p, "brandId") == S(b, "brandId"))))
            {
                string code = Selection(S(p, "id"))["codePatterLineVOList"].Select(c => S(c, "codeName"))
                    .Where(c => text.StartsWith(c, StringComparison.OrdinalIgnoreCase)).OrderByDescending(c => c.Length).FirstOrDefault();
                if (code == null && S(p, "name").IndexOf(text, StringComparison.OrdinalIgnoreCase) < 0) continue;
                var brand = Brand(S(p, "brandId"));
                hits.Add(new JObject
                {
                    ["productId"] = p["id"], ["name"] = p["name"], ["productImage"] = p["path"], ["description"] = p["description"],
                    ["brandId"] = p["brandId"], ["brandName"] = brand?["name"], ["brandLogo"] = brand?["logo"],
                    ["externalLink"] = p["externalLink"], ["previewModelPath"] = p["previewModelPath"],
                    ["hitCodeName"] = code, ["hitSelectedRecord"] = code == null ? null : text,
                });
            }
            return new JObject { ["total"] = hits.Count, ["resultVOS"] = new JArray(Page(hits, b)) };
        }

        private object ProductInfo(JToken p)
        {
            var path = new List<JObject>();
            for (var c = Categories().FirstOrDefault(x => S(x, "id") == S(p, "categoryId")); c != null; c = Categories().FirstOrDefault(x => S(x, "id") == S(c, "pid")))
                path.Insert(0, new JObject { ["id"] = c["id"], ["pid"] = c["pid"], ["name"] = c["name"], ["path"] = c["imagePath"] });
            for (int i = 0; i < path.Count; i++) path[i]["level"] = (i + 1).ToString();
            return new JObject
            {
                ["productId"] = p["id"], ["productLogo"] = p["path"], ["name"] = p["name"], ["description"] = p["description"],
                ["brandId"] = p["brandId"], ["brandName"] = Brand(S(p, "brandId"))?["name"], ["previewModelPath"] = p["previewModelPath"],
                ["previewPdf"] = p["previewPdf"], ["externalLink"] = p["externalLink"], ["attachmentList"] = p["attachmentList"] ?? new JArray(),
                ["merchantId"] = p["merchantId"], ["merchantName"] = data["merchant"]["name"], ["categoryVOS"] = new JArray(path),
            };
        }

        #endregion

        #region favourites (per token)

        private static List<JObject> Of(Dictionary<string, List<JObject>> lists, string token) =>
            lists.TryGetValue(token, out var list) ? list : lists[token] = new List<JObject>();

        private object CollectList(JObject b, string token)
        {
            string keyword = S(b, "keyword") ?? string.Empty;
            var rows = Of(ProductCollects, token).Select(c => new { c, p = Product(S(c, "productId")) })
                .Where(x => S(x.p, "merchantId") == S(b, "merchantId") && S(x.p, "name").IndexOf(keyword, StringComparison.OrdinalIgnoreCase) >= 0)
                .Select(x => new JObject
                {
                    ["id"] = x.c["id"], ["productId"] = x.p["id"], ["productName"] = x.p["name"], ["description"] = x.p["description"],
                    ["previewModelPath"] = x.p["previewModelPath"], ["externalLink"] = x.p["externalLink"], ["is3D"] = data["builds"][S(x.p, "id")] != null ? "1" : "0",
                    ["viewNum"] = 0, ["path"] = x.p["path"], ["brandId"] = x.p["brandId"], ["brandName"] = Brand(S(x.p, "brandId"))?["name"],
                }).ToList();
            return new JObject { ["total"] = rows.Count, ["data"] = new JArray(Page(rows, b)), ["pageSize"] = b["pageSize"], ["pageNum"] = b["pageNum"] };
        }

        /// <summary>status "1" collects the product, "0" removes it.</summary>
        private object Collect(JObject b, string token)
        {
            string productId = S(Product(S(b, "productId")), "id");
            var list = Of(ProductCollects, token);
            list.RemoveAll(c => S(c, "productId") == productId);
            if (S(b, "status") == "1") list.Add(new JObject { ["id"] = (nextId++).ToString(), ["productId"] = productId });
            return null;
        }

        private object ModelCollectList(JObject b, string token)
        {
            var rows = Of(ModelCollects, token).Where(c => S(Product(S(c, "productId")), "merchantId") == S(b, "merchantId")).ToList();
            return new JObject { ["pageNum"] = b["pageNum"], ["pageSize"] = S(b, "pageSize"), ["total"] = rows.Count.ToString(), ["sourceList"] = new JArray(Page(rows, b)) };
        }

        private object ModelCollect(JObject b, string token)
        {
            var p = Product(S(b, "productId"));
            var list = Of(ModelCollects, token);
            var row = list.FirstOrDefault(c => S(c, "productId") == S(p, "id") && S(c, "fullModel") == S(b, "fullModel"));
            if (row == null)
            {
                list.Add(row = new JObject
                {
                    ["id"] = (nextId++).ToString(), ["fullModel"] = b["fullModel"], ["createTime"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),
                    ["productId"] = p["id"], ["productName"] = p["name"], ["codeName"] = b["codeName"], ["productLogo"] = p["path"],
                    ["productCodeModelPatternId"] = b["productCodeModelPatternId"],
                });
            }
            return row["id"];
        }

        private object ModelCollectDelete(JObject b, string token)
        {
            if (Of(ModelCollects, token).RemoveAll(c => S(c, "id") == S(b, "id")) == 0) throw new ApiError(404, "no such favourite");
            return null;
        }

        #endregion

        #region product page: buy link, build parameters, constraints, counters

        private object GoShopping(JObject b)
        {
            string link = S(Product(S(b, "productId")), "externalLink");
            string model = string.IsNullOrEmpty(S(b, "pattern")) ? S(b, "codeName") : S(b, "pattern");
            return link + (link.Contains("?") ? "&" : "?") + "model=" + Uri.EscapeDataString(model ?? string.Empty);
        }

        /// <summary>
        /// The product's build template with each {attribute} in a step value replaced by the chosen value
        /// (buildParam.attr_info); the request key names the product, full model and output type.
        /// </summary>
        private object BuilderParam(JObject b)
        {
            string productId = S(Product(S(b, "productId")), "id");
            var build = (JObject)data["builds"][productId] ?? throw new ApiError(404, "no 3D model for this product");
            var values = (b["buildParam"]?["attr_info"] as JArray ?? new JArray()).ToDictionary(a => S(a, "name"), a => S(a, "value"));
            var param = (JArray)build["params"].DeepClone();
            foreach (var step in param.SelectMany(p => p["step"]))
            {
                step["origin_value"] = step["value"];
                step["value"] = Regex.Replace(S(step, "value"), @"\{(\w+)\}", m => values.TryGetValue(m.Groups[1].Value, out var v) ? v : throw new ApiError(400, "no value for " + m.Groups[1].Value));
            }
            string requestType = S(b["buildParam"], "model_type") ?? S(build, "requestType");
            string requestKey = MD5(productId + "|" + S(b, "fullModel") + "|" + requestType);
            return new JObject
            {
                ["shouldCreateStep"] = false, ["modelingType"] = build["modelingType"], ["fileName"] = build["fileName"], ["ossId"] = build["fileName"],
                ["ossUrl"] = build["ossUrl"], ["requestType"] = requestType, ["requestKey"] = requestKey, ["requestCacheFilePath"] = string.Empty,
                ["requestId"] = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(), ["useCache"] = false, ["type"] = "rebuildPlug", ["params"] = param,
                ["externalParam"] = new JObject { ["requestKey"] = requestKey, ["requestKeyOfStep"] = string.Empty, ["userId"] = string.Empty, ["webhookKey"] = S(b["buildParam"], "webhook_key") },
            };
        }

        /// <summary>
        /// Evaluates each constraint ({attribute} placeholders filled from valueSelect, by name or id) and answers
        /// the hints of those that fail; a constraint naming an attribute that was not sent does not apply.
        /// </summary>
        private object ConstraintCheck(JObject b)
        {
            var values = new Dictionary<string, string>();
            foreach (var v in b["valueSelect"] as JArray ?? new JArray())
            {
                if (S(v, "attributeName") != null) values[S(v, "attributeName")] = S(v, "value");
                if (S(v, "attributeId") != null) values[S(v, "attributeId")] = S(v, "value");
            }
            var constraints = b["constraintPojoList"] as JArray;
            if (constraints == null || constraints.Count == 0)
                constraints = new JArray(((JObject)data["selections"]).Properties().SelectMany(s => s.Value["attributeConstraintList"]).Where(c => S(c, "productCodeId") == S(b, "productCodeId")));
            var failed = new JArray();
            foreach (var c in constraints)
            {
                bool applies = true;
                string expr = Regex.Replace(S(c, "constraintWithParamName") ?? string.Empty, @"\{(\w+)\}", m =>
                {
                    if (!values.TryGetValue(m.Groups[1].Value, out var v)) { applies = false; return "0"; }
                    return double.TryParse(v, out _) ? v : "'" + v.Replace("'", "''") + "'";
                });
                if (applies && !Convert.ToBoolean(new DataTable().Compute(expr, string.Empty))) failed.Add(c["constraintHint"]);
            }
            return failed;
        }

        private object Record(ConcurrentQueue<JObject> list, JObject b)
        {
            string id = (nextId++).ToString();
            b["recordId"] = id;
            list.Enqueue(b);
            return id;
        }

        #endregion

        /// <summary>Stores the builder's multipart post (businessKey, file) and answers the FileResModel JSON.</summary>
        private JObject Upload(byte[] body, string contentType)
        {
            var latin1 = Encoding.GetEncoding(28591);
            string boundary = "--" + contentType.Substring(contentType.IndexOf("boundary=") + 9).Trim('"');
            string businessKey = null, fileName = null;
            byte[] file = null;
            foreach (var part in latin1.GetString(body).Split(new[] { boundary }, StringSplitOptions.None))
            {
                int split = part.IndexOf("\r\n\r\n");
                if (split < 0) continue;
                string head = part.Substring(0, split), content = part.Substring(split + 4);
                if (content.EndsWith("\r\n")) content = content.Substring(0, content.Length - 2);
                string name = Regex.Match(head, @"\bname=""?([^"";\r\n]+)").Groups[1].Value;
                if (name == "businessKey") businessKey = Encoding.UTF8.GetString(latin1.GetBytes(content));
                if (name != "file") continue;
                fileName = Encoding.UTF8.GetString(latin1.GetBytes(Regex.Match(head, @"\bfilename=""?([^"";\r\n]+)").Groups[1].Value));
                file = latin1.GetBytes(content);
            }
            if (file == null) return new JObject { ["success"] = false, ["code"] = 400, ["message"] = "no file", ["data"] = null };
            string id = Guid.NewGuid().ToString("N");
            Files[id + "/" + fileName] = file;
            return new JObject
            {
                ["success"] = true, ["code"] = 200, ["message"] = "ok",
                ["data"] = new JObject
                {
                    ["fileAccessId"] = id, ["businessId"] = businessKey, ["success"] = true, ["ossObjectName"] = id + "/" + fileName,
                    ["fileUrl"] = new JArray(Base + "/files/" + id + "/" + Uri.EscapeDataString(fileName)),
                    ["fileSuffix"] = Path.GetExtension(fileName).TrimStart('.'), ["fileSize"] = file.Length,
                },
            };
        }

        private static IEnumerable<T> Page<T>(IEnumerable<T> rows, JObject b)
        {
            int num = Math.Max(1, (int?)b["pageNum"] ?? 1), size = (int?)b["pageSize"] ?? 20;
            return rows.Skip((num - 1) * size).Take(size);
        }

        private static string S(JToken t, string name) => (string)t?[name];

        private static string Get(Dictionary<string, string> d, string key) => d.TryGetValue(key, out var v) ? v : null;

        private static Dictionary<string, string> Form(string body) => body.Split('&').Where(p => p.Length > 0).Select(p => p.Split(new[] { '=' }, 2))
            .GroupBy(p => Unescape(p[0])).ToDictionary(g => g.Key, g => Unescape(g.First().Length > 1 ? g.First()[1] : string.Empty));

        private static string Unescape(string s) => Uri.UnescapeDataString(s.Replace('+', ' '));

        public static string MD5(string text)
        {
            using (var md5 = System.Security.Cryptography.MD5.Create())
                return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(text)).Select(x => x.ToString("x2")));
        }
    }
}
