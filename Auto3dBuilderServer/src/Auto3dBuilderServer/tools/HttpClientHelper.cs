/*
 * Downloads and uploads files through one HttpClient shared by all instances and created lazily.
 * GetAsync rewrites a public host name to an internal one, then streams a successful response body
 * into a local file. PostAsync sends a file as a multipart form with the configured business key
 * to the configured upload URL, and returns the reply body as text. The config given to the
 * constructor is used only by PostAsync.
 */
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
        private static readonly object LockObj = new object();
        static HttpClient client = null;
        CADBuilderConfig config;

        public HttpClientHelper(CADBuilderConfig config)
        {
            this.config = config;
            // Only ensures the shared client exists; GetAsync and PostAsync below use it.
            GetInstance();
        }

        public static HttpClient GetInstance()
        {
            if (client == null)
            {
                lock (LockObj)
                {
                    // The second check inside the lock makes sure that, when two threads both pass
                    // the outer check, only the first one creates the client.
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

            var httpClient = GetInstance();
            // Replace substitutes every occurrence of the host, and URLs that do not contain it
            // pass through unchanged.
            url = url.Replace("files-public.storage.example", "files-public.storage-internal.example");
            using var response = await httpClient.GetAsync(url);
            // An error status (not found, server error) writes no file and returns false.
            if (!response.IsSuccessStatusCode)
            {
                return result;
            }
            // The result is set before the copy; if writing fails, the exception is thrown on
            // instead of false being returned.
            result = true;
            try
            {
                using (var fileStream = new FileStream(path, FileMode.Create, FileAccess.Write))
                {
                    await response.Content.CopyToAsync(fileStream);
                }
            }
            catch (Exception)
            {
                // A transfer broken midway leaves no partial file to be taken as downloaded later.
                File.Delete(path);
                throw;
            }
            return result;
        }

        public async Task<String> PostAsync(String path, String filename)
        {
            var httpClient = GetInstance();

            using var multForm = new MultipartFormDataContent();
            multForm.Add(new StringContent(config.businessKey), "businessKey");
            // The whole file is read into memory before sending.
            multForm.Add(new ByteArrayContent(File.ReadAllBytes(path)), "file", filename);

            using var response = await httpClient.PostAsync(config.httpClientUrl, multForm);
            // The status code is not checked, so the body of an error reply is returned in the
            // same way as a success.
            String responseContentString = await response.Content.ReadAsStringAsync();   

            return responseContentString;
        }
    }
}
