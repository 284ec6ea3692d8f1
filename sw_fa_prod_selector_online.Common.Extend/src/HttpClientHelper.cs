/*
 * Posts JSON or form data to the selection service and downloads files, all over one shared
 * HttpClient. The three posting paths funnel into PostAsync, which adds a "token" header only when
 * a token is present and returns the reply text whatever its status code. On failure it logs
 * unless told not to, then rethrows. DownLoadAsync works differently: it throws on a non-success
 * status and writes the body to the given file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace sw_fa_prod_selector_online.Common.Extend
{
    /// <summary>
    /// HTTP calls of the selection service; each returns the reply text.
    /// </summary>
    public class HttpClientHelper
    {
        /// <summary>
        /// Static, so every instance and every call reuses the same client and its connections.
        /// </summary>
        private static readonly HttpClient _client = new HttpClient();

        /// <summary>
        /// Posts the JSON body with the signed-in token (Cache.Token) in the "token" header.
        /// </summary>
        public async Task<string> PostJsonAsync(string url, string json)
        {
            // A null json becomes an empty body. An empty Cache.Token (before login) sends no
            // header at all, because PostAsync skips blank tokens.
            return await PostAsync(url, new StringContent(json ?? string.Empty, Encoding.UTF8, "application/json"), Cache.Token, true);
        }

        public async Task<string> PostJsonWithoutTokenAsync(string url, string json)
        {
            // Logs failures by default.
            return await PostJsonWithoutTokenAsync(url, json, true);
        }

        /// <summary>
        /// writeLog false leaves a failure unlogged, so a failed log upload does not log (and upload) itself again.
        /// </summary>
        public async Task<string> PostJsonWithoutTokenAsync(string url, string json, bool writeLog)
        {
            return await PostAsync(url, new StringContent(json ?? string.Empty, Encoding.UTF8, "application/json"), null, writeLog);
        }

        public async Task<string> PostJsonFormDataAsync(string url, Dictionary<string, string> formData)
        {
            // Sends the pairs as an application/x-www-form-urlencoded body with no token header.
            return await PostAsync(url, new FormUrlEncodedContent(formData), null, true);
        }

        public async Task<string> DownLoadAsync(string url, string path)
        {
            using (var response = await _client.GetAsync(url))
            {
                response.EnsureSuccessStatusCode();
                // FileMode.Create overwrites any existing file at path. The folder must already
                // exist, as CheckUpdate ensures.
                using (var fileStream = new FileStream(path, FileMode.Create, FileAccess.Write))
                {
                    await response.Content.CopyToAsync(fileStream);
                }
                return path;
            }
        }

        private async Task<string> PostAsync(string url, HttpContent content, string token, bool writeLog)
        {
            try
            {
                using (var request = new HttpRequestMessage(HttpMethod.Post, url) { Content = content })
                {
                    if (!string.IsNullOrEmpty(token)) request.Headers.Add("token", token);
                    using (var response = await _client.SendAsync(request))
                    {
                        // A 4xx or 5xx reply is not an error here; its body text is returned for
                        // the caller to parse.
                        return await response.Content.ReadAsStringAsync();
                    }
                }
            }
            catch (Exception ex)
            {
                if (writeLog) LogHelper.WriteLog("HttpClientHelper", url + "：" + ex.Message, ex);
                // The bare throw keeps the original stack trace, so callers still see the
                // exception after it has been logged.
                throw;
            }
        }
    }
}
