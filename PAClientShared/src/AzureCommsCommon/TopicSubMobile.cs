/*
 * Talks to one topic subscription over the topic REST interface. The constructor builds the topic
 * and subscription addresses, creates the subscription with a blocking PUT, and starts Poll on the
 * thread pool. Poll then loops until Stop, receiving one message at a time and handing each to
 * OnMessageMobilePubSub. Every request goes through Send, which adds a fresh SharedAccessSignature
 * and any properties as headers. SetPriority changes the wait and idle pause that the running loop
 * uses on its next round, while CheckForNewMessage performs one receive without waiting.
 */
using MessagesPCL;
using PAClientShared;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace AzureCommsCommon
{
    /// <summary>
    /// One member's subscription to its circle's topic (topic REST API over HTTPS, signed with the
    /// topic key). Makes the subscription, pushes messages with their properties, and polls in the
    /// background, handing each message to OnMessageMobilePubSub as {"SenderID","ObjectName","body"}.
    /// </summary>
    public class TopicSubMobile
    {
        static IPALog log = Logging.GetClassLogger("TopicSubMobile");

        /// <summary>
        /// Read on the poll thread for each message. While it is null, a received message is still
        /// removed from the subscription but handed to no one.
        /// </summary>
        public Action<object> OnMessageMobilePubSub;

        readonly HttpClient m_http = new HttpClient();
        readonly CancellationTokenSource m_stop = new CancellationTokenSource();
        readonly string m_topicUri, m_subUri, m_keyName, m_keyValue;
        /// <summary>
        /// Poll reads these on each round; they start at the foreground values and SetPriority
        /// replaces them.
        /// </summary>
        int m_waitSec = SyncRelated.FOREGROUND_POPMSG_TIMEOUT_IN_SEC, m_idleMs = SyncRelated.FOREGROUND_POPMSG_DELAY_IN_SEC * 1000;

        public TopicSubMobile(string sbNamespaceNoProtocol, string topicName, string subscriptionUserID, string keyName, string keyValue)
        {
            m_topicUri = string.Format("https://{0}/{1}", sbNamespaceNoProtocol, topicName);
            // The user ID is escaped because it becomes a path segment of the address.
            m_subUri = string.Format("{0}/subscriptions/{1}", m_topicUri, Uri.EscapeDataString(subscriptionUserID));
            m_keyName = keyName;
            m_keyValue = keyValue;
            // Blocks until the subscription exists and throws if the service refuses, so polling
            // starts only after the subscription has been created.
            Send(HttpMethod.Put, m_subUri, null, null, CancellationToken.None).Result.EnsureSuccessStatusCode();
            Task.Run(Poll);
        }

        Task<HttpResponseMessage> Send(HttpMethod method, string uri, HttpContent content, Dictionary<string, string> props, CancellationToken ct)
        {
            HttpRequestMessage req = new HttpRequestMessage(method, uri) { Content = content };
            // A new token is made for each request, so no request carries a token past its
            // one-hour expiry.
            req.Headers.TryAddWithoutValidation("Authorization", SasToken());
            foreach (var p in props ?? new Dictionary<string, string>())
            {
                // Each property goes out as a request header; Receive reads SenderID and
                // ObjectName back from the response headers.
                req.Headers.Add(p.Key, p.Value);
            }
            return m_http.SendAsync(req, ct);
        }

        string SasToken()
        {
            // The expiry is one hour from now, in Unix seconds.
            string expiry = DateTimeOffset.UtcNow.AddHours(1).ToUnixTimeSeconds().ToString();
            string sr = WebUtility.UrlEncode(m_topicUri);
            using (HMACSHA256 hmac = new HMACSHA256(Encoding.UTF8.GetBytes(m_keyValue)))
            {
                // Signs the URL-encoded topic address, a newline and the expiry with HMAC-SHA256,
                // keyed by the UTF-8 bytes of the key text.
                string sig = Convert.ToBase64String(hmac.ComputeHash(Encoding.UTF8.GetBytes(sr + "\n" + expiry)));
                return string.Format("SharedAccessSignature sr={0}&sig={1}&se={2}&skn={3}", sr, WebUtility.UrlEncode(sig), expiry, m_keyName);
            }
        }

        /// <summary>
        /// How long a poll waits, and the pause after an empty one, as SyncRelated sets them for the priority.
        /// </summary>
        public void SetPriority(SyncRelated.SyncPriority priority)
        {
            // Any priority other than Background gets the foreground values.
            bool bg = priority == SyncRelated.SyncPriority.Background;
            m_waitSec = bg ? SyncRelated.BACKGROUND_POPMSG_TIMEOUT_IN_SEC : SyncRelated.FOREGROUND_POPMSG_TIMEOUT_IN_SEC;
            m_idleMs = (bg ? SyncRelated.BACKGROUND_POPMSG_DELAY_IN_SEC : SyncRelated.FOREGROUND_POPMSG_DELAY_IN_SEC) * 1000;
        }

        public void Stop()
        {
            // Ends the poll loop and cancels any request or pause in progress; the subscription
            // itself stays on the service.
            m_stop.Cancel();
        }

        public void PushMessage(string json, Dictionary<string, string> props)
        {
            // Blocks until the post completes and throws on any non-success status.
            using (HttpResponseMessage resp = Send(HttpMethod.Post, m_topicUri + "/messages", new StringContent(json, Encoding.UTF8, "application/json"), props, CancellationToken.None).Result)
            {
                resp.EnsureSuccessStatusCode();
            }
        }

        /// <summary>
        /// Takes the next waiting message, if any, and hands it on.
        /// </summary>
        public bool CheckForNewMessage()
        {
            // Passes a wait of 0 seconds and blocks on the result; true means a message was
            // received and handed on.
            return Receive(0, CancellationToken.None).Result;
        }

        async Task<bool> Receive(int waitSeconds, CancellationToken ct)
        {
            // A DELETE on the subscription's head takes the next message and removes it in one
            // call. The timeout is how many seconds the service may hold the request open while
            // waiting for one.
            using (HttpResponseMessage resp = await Send(HttpMethod.Delete, string.Format("{0}/messages/head?timeout={1}", m_subUri, waitSeconds), null, null, ct))
            {
                // Error statuses throw here, before the empty check.
                resp.EnsureSuccessStatusCode();
                // 204 No Content means the wait ended without a message.
                if (resp.StatusCode == HttpStatusCode.NoContent)
                {
                    return false;
                }
                Dictionary<string, object> msg = new Dictionary<string, object>
                {
                    { "SenderID", Header(resp, "SenderID") },
                    { "ObjectName", Header(resp, "ObjectName") },
                    { "body", await resp.Content.ReadAsStringAsync() }
                };
                OnMessageMobilePubSub?.Invoke(msg);
                return true;
            }
        }

        static string Header(HttpResponseMessage resp, string name)
        {
            IEnumerable<string> values;
            // Null when the response lacks the header.
            return resp.Headers.TryGetValues(name, out values) ? values.FirstOrDefault() : null;
        }

        async Task Poll()
        {
            while (!m_stop.IsCancellationRequested)
            {
                try
                {
                    // A receive that found a message loops straight back for the next one; only an
                    // empty receive pauses for m_idleMs.
                    if (!await Receive(m_waitSec, m_stop.Token))
                    {
                        await Task.Delay(m_idleMs, m_stop.Token);
                    }
                }
                catch (Exception ex)
                {
                    // Cancellation from Stop surfaces as an exception from the request or the
                    // delay, and ends the loop here instead of being logged.
                    if (m_stop.IsCancellationRequested) break;
                    log.WarnFormat("{0} poll failed: {1}", m_subUri, ex.Message);
                    // Any other failure is logged, and the loop waits 5 seconds before trying
                    // again, so a lasting error repeats at that pace.
                    ClientShared.SleepSafe(5000);
                }
            }
        }
    }
}
