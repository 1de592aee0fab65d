/*
 * Sends a support ticket to the support server as a single JSON POST. Send wraps the ticket in a
 * SupportRequest envelope, serializes it with Newtonsoft.Json and passes it to Post, which blocks
 * until the reply arrives. SupportVM calls Send through the Func overload of RunWithIndicator, so
 * that blocking happens on a thread-pool thread.
 */
using System;
using App.Tools;

using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;

using Xamarin.Essentials;
using Acr.UserDialogs;
using App.Module.Support.Models;
using Newtonsoft.Json;

namespace App.Module.Support.Services
{
    internal class SupportService
    {
        #region Base

        // The support server is a setting; the address written here is its default.
        private readonly string _serverUrl = Environment.GetEnvironmentVariable("WORKLOG_SUPPORT_SERVER") ?? "https://support-api.example/";
        private const string _mediaType = "application/json";

        protected string Post(string serverUrl, string requestUri, string jsonObj)
        {
            string result = null;

            try
            {
                using (HttpClient httpClient = new HttpClient())
                {
                    httpClient.BaseAddress = new Uri(serverUrl);

                    // Requests wait up to 300 seconds before timing out.
                    httpClient.Timeout = new TimeSpan(0, 0, 300);
                    httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue(_mediaType));

                    var content = new StringContent(jsonObj, Encoding.UTF8, _mediaType);

                    var task = httpClient.PostAsync(requestUri, content);
                    task.Wait();

                    if (task.Result.IsSuccessStatusCode)
                    {
                        // Only a success status returns the body; any other status, a timeout or
                        // any thrown exception leaves result null.
                        result = task.Result.Content.ReadAsStringAsync().Result;
                    }
                }
            }
            catch (System.Exception ex)
            {
            }

            return result;
        }

        public bool Send(TicketModel ticket)
        {
            var req = new SupportRequest
            {
                Action = "helpdesk/edit",
                Payload = new SendOne
                {
                    Model = ticket  
                }
            };

            string json = JsonConvert.SerializeObject(req);
            // An empty request URI posts to the base address itself.
            string res = Post(_serverUrl, "", json);
            // A success reply with an empty body gives "", which still counts as sent.
            return (res != null);
        }

        #endregion

    }
}
