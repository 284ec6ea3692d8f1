using System;
using System.Net.Http;
using System.Threading.Tasks;
using System.IO;
using System.Net.NetworkInformation;
using AlnoTo;
using System.Net.Sockets;

namespace Auto3dBuilderServer.tools
{
    public class HttpClientHelper
    {
        /// <summary>
        /// Guards the double-checked creation in GetInstance so only one shared HttpClient is
        /// built.
        /// </summary>
        private static readonly object LockObj = new object();
        static HttpClient client = null;
        CADBuilderConfig config;

        public HttpClientHelper(CADBuilderConfig config)
        {
            this.config = config;
            // Only ensures the shared client exists; GetAsync and PostAsync below build their own
            // HttpClient per call.
            GetInstance();
        }

        public static HttpClient GetInstance()
        {
            if (client == null)
            {
                lock (LockObj)
                {
                    if (client == null)
                    {
                        client = new HttpClient();
                    }
                }
            }
            return client;
        }


        public async Task<bool> GetAsync(String url, String path)
        {
            bool result = false;

            var httpClient = new HttpClient();
            // Rewrites the public storage host to the internal one before fetching; URLs on other
            // hosts pass through unchanged.
            url = url.Replace("files-public.storage.example", "files-public.storage-internal.example");
            var response = await httpClient.GetAsync(url);
            // Set before the body is written and without checking the status code, so an error
            // page is saved to path and true is still returned.
            result = true;
            using (var fileStream = new FileStream(path, FileMode.Create, FileAccess.Write))
            {
                await response.Content.CopyToAsync(fileStream);
            }
            return result;
        }

        public async Task<String> PostAsync(String path, String filename)
        {
            var httpClient = new HttpClient();

            var multForm = new MultipartFormDataContent();  
            multForm.Add(new StringContent(config.businessKey), "businessKey");
            // Whole file is read into memory before sending.
            multForm.Add(new ByteArrayContent(File.ReadAllBytes(path)), "file", filename);

            var response = await httpClient.PostAsync(config.httpClientUrl, multForm);
            String responseContentString = await response.Content.ReadAsStringAsync();   

            // Raw response text is returned whatever the HTTP status; callers parse it, for
            // example into FileResModel.
            return responseContentString;
        }
    }
}
