// Stands in for the circles' message topics (Azure Service Bus REST API), one topic per circle, one subscription per member.
// API, on the same HTTPS port as the SOAP service. {topic} = CircleNaming.GenerateCircleName(circleID, customerID); {sub} = the member's userID.
//   PUT    /{topic}/subscriptions/{sub}                       create the subscription (idempotent) -> 201
//   POST   /{topic}/messages                                  body = message (UTF-8 JSON string); headers ObjectName, SenderID = custom properties;
//                                                             a copy goes to every subscription that exists now -> 201
//   DELETE /{topic}/subscriptions/{sub}/messages/head?timeout=N   receive-and-delete, waits up to min(N, 5) s (default 5):
//                                                             200 with the body and headers ObjectName, SenderID; 204 when none came; updates sub's last access
// Every request: Authorization: SharedAccessSignature sr={sr}&sig={sig}&se={se}&skn={keyName}
//   sr = URL-encoded topic URI (https://{host}/{topic}; its path must be /{topic}), se = expiry in unix seconds, keyName/key = CircleSAS.TopicKeyName/TopicKeyValue,
//   sig = URL-encoded base64 HMACSHA256(UTF-8 key, UTF-8 of sr exactly as sent + "\n" + se). Unknown topic -> 404; unknown subscription -> 404;
//   bad signature, key name, resource or expired -> 401.
using System.Collections.Concurrent;
using System.Net;
using System.Security.Cryptography;
using System.Text;

namespace CircleSupportServer
{
    public static class TopicApi
    {
        class Msg
        {
            public string Body, ObjectName, SenderID;
        }

        class Subscription
        {
            public ConcurrentQueue<Msg> Queue = new ConcurrentQueue<Msg>();
            public SemaphoreSlim Count = new SemaphoreSlim(0);
        }

        static readonly ConcurrentDictionary<string, ConcurrentDictionary<string, Subscription>> s_topics = new ConcurrentDictionary<string, ConcurrentDictionary<string, Subscription>>();

        /// <summary>The queue of a subscription that the store keeps with its circle.</summary>
        static Subscription Sub(string topic, string sub) => s_topics.GetOrAdd(topic, _ => new ConcurrentDictionary<string, Subscription>()).GetOrAdd(sub, _ => new Subscription());

        public static void Map(WebApplication app, CircleStore store)
        {
            app.MapPut("/{topic}/subscriptions/{sub}", (HttpRequest req, string topic, string sub) =>
            {
                IResult err = Check(store, req, topic, out Circle circle);
                if (err != null)
                {
                    return err;
                }
                store.Subscribe(circle, sub);
                return Results.StatusCode(201);
            });

            app.MapPost("/{topic}/messages", async (HttpRequest req, string topic) =>
            {
                IResult err = Check(store, req, topic, out Circle circle);
                if (err != null)
                {
                    return err;
                }
                string body = await new StreamReader(req.Body, Encoding.UTF8).ReadToEndAsync();
                foreach (Subscription s in store.Subscriptions(circle).Select(sub => Sub(topic, sub)))
                {
                    s.Queue.Enqueue(new Msg { Body = body, ObjectName = req.Headers["ObjectName"], SenderID = req.Headers["SenderID"] });
                    s.Count.Release();
                }
                return Results.StatusCode(201);
            });

            app.MapDelete("/{topic}/subscriptions/{sub}/messages/head", async (HttpContext ctx, string topic, string sub, int? timeout) =>
            {
                IResult err = Check(store, ctx.Request, topic, out Circle circle);
                if (err != null)
                {
                    return err;
                }
                if (!store.Subscriptions(circle).Contains(sub))
                {
                    return Results.NotFound();
                }
                Subscription s = Sub(topic, sub);
                store.Touch(circle, sub);
                if (!await s.Count.WaitAsync(TimeSpan.FromSeconds(Math.Clamp(timeout ?? 5, 0, 5)), ctx.RequestAborted) || !s.Queue.TryDequeue(out Msg m))
                {
                    return Results.NoContent();
                }
                ctx.Response.Headers["ObjectName"] = m.ObjectName;
                ctx.Response.Headers["SenderID"] = m.SenderID;
                return Results.Text(m.Body, "application/json", Encoding.UTF8);
            });
        }

        /// <summary>Checks the SAS token against the key that JoinCircle hands out for the topic's circle.</summary>
        static IResult Check(CircleStore store, HttpRequest req, string topic, out Circle circle)
        {
            circle = store.Find(topic);
            if (circle == null)
            {
                return Results.NotFound();
            }
            string auth = req.Headers.Authorization.ToString();
            const string prefix = "SharedAccessSignature ";
            if (!auth.StartsWith(prefix))
            {
                return Results.Unauthorized();
            }
            Dictionary<string, string> f = auth.Substring(prefix.Length).Split('&').Select(p => p.Split('=', 2)).Where(p => p.Length == 2).ToDictionary(p => p[0], p => p[1]);
            if (!f.TryGetValue("sr", out string sr) || !f.TryGetValue("sig", out string sig) || !f.TryGetValue("se", out string se) || !f.TryGetValue("skn", out string skn)
                || skn != circle.TopicKeyName || !long.TryParse(se, out long expiry) || expiry < DateTimeOffset.UtcNow.ToUnixTimeSeconds()
                || !Uri.TryCreate(WebUtility.UrlDecode(sr), UriKind.Absolute, out Uri resource) || !string.Equals(resource.AbsolutePath.Trim('/'), topic, StringComparison.OrdinalIgnoreCase))
            {
                return Results.Unauthorized();
            }
            byte[] expected = new HMACSHA256(Encoding.UTF8.GetBytes(circle.TopicKeyValue)).ComputeHash(Encoding.UTF8.GetBytes(sr + "\n" + se));
            byte[] given;
            try
            {
                given = Convert.FromBase64String(WebUtility.UrlDecode(sig));
            }
            catch (FormatException)
            {
                return Results.Unauthorized();
            }
            return CryptographicOperations.FixedTimeEquals(expected, given) ? null : Results.Unauthorized();
        }
    }
}
