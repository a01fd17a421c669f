// Stands in for the circle support web service (SOAP contract ServiceReference1.CircleSupportSoap at /CircleSupport.asmx).
using System.ServiceModel;
using MessagesPCL;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ServiceReference1;

namespace CircleSupportServer
{
    public class CircleSupportService : CircleSupportSoap
    {
        readonly CircleStore m_store;

        public CircleSupportService(CircleStore store)
        {
            m_store = store;
        }

        static string Json(dtoResult res) => JsonConvert.SerializeObject(res);

        static dtoResult Fail(string text)
        {
            dtoResult res = new dtoResult();
            res.Failed(text);
            return res;
        }

        static Exception NotYet() => new FaultException("not implemented yet");

        public HelloWorldResponse HelloWorld(HelloWorldRequest r) => throw NotYet();

        public DateTime GetServerTime() => throw NotYet();

        public CircleExistsResponse CircleExists(CircleExistsRequest r) =>
            new CircleExistsResponse { Body = new CircleExistsResponseBody { CircleExistsResult = m_store.Find(r.Body.circleID, r.Body.customerID) != null } };

        public CreateCircleResponse CreateCircle(CreateCircleRequest r)
        {
            CreateCircleRequestBody b = r.Body;
            string json = Json(m_store.Create(Guid.NewGuid().ToString(), b.customerID, b.customerAuthToken));
            return new CreateCircleResponse { Body = new CreateCircleResponseBody { CreateCircleResult = json } };
        }

        public CreateCircleWithIDResponse CreateCircleWithID(CreateCircleWithIDRequest r)
        {
            CreateCircleWithIDRequestBody b = r.Body;
            string json = Json(m_store.Create(b.circleID, b.customerID, b.customerAuthToken));
            return new CreateCircleWithIDResponse { Body = new CreateCircleWithIDResponseBody { CreateCircleWithIDResult = json } };
        }

        public JoinCircleResponse JoinCircle(JoinCircleRequest r) => throw NotYet();

        /// <summary>Dispatches a MessagesPCL dto by its OperationID and answers a JSON dtoResult.</summary>
        public DoWebStuffResponse DoWebStuff(DoWebStuffRequest r)
        {
            JObject o = JObject.Parse(r.Body.data);
            dtoResult res;
            switch ((ServiceCallID)(int)o["OperationID"])
            {
                case ServiceCallID.JoinCircle:
                    dtoJoinCircle j = o.ToObject<dtoJoinCircle>();
                    res = m_store.Join(j.circleID, j.userID, j.customerID);
                    break;
                case ServiceCallID.RegisterInvite:
                    res = m_store.RegisterInvite((string)o["inviteID"], (string)o["circleID"], (string)o["customerID"]);
                    break;
                case ServiceCallID.RequestVerification:
                    res = m_store.RequestVerification(o.ToObject<dtoRequestVerification>());
                    break;
                case ServiceCallID.CompleteVerifyAuthCode:
                    res = m_store.CompleteVerification(o.ToObject<dtoCompleteVerifyAuthCode>());
                    break;
                case ServiceCallID.GetCircleKeys:
                    res = m_store.GetCircleKeys((string)o["inviteID"]);
                    break;
                case ServiceCallID.CheckCustomerAuthToken:
                    res = Fail("The customer code or token could not be verified.");
                    break;
                default:
                    res = Fail("not supported");
                    break;
            }
            return new DoWebStuffResponse { Body = new DoWebStuffResponseBody { DoWebStuffResult = Json(res) } };
        }

        public OnlineStatusResponse OnlineStatus(OnlineStatusRequest r)
        {
            Circle c = m_store.Find(r.Body.circleID, r.Body.customerID);
            PeerStatus[] peers = c == null ? new PeerStatus[0] : m_store.LastAccess(c).Select(kv => new PeerStatus { PeerID = kv.Key, LastAccess = kv.Value }).ToArray();
            return new OnlineStatusResponse { Body = new OnlineStatusResponseBody { OnlineStatusResult = peers } };
        }

        public StorePublicKeyResponse StorePublicKey(StorePublicKeyRequest r) => throw NotYet();

        public GetPublicKeyResponse GetPublicKey(GetPublicKeyRequest r) => throw NotYet();

        public JoinCircleByNameResponse JoinCircleByName(JoinCircleByNameRequest r) => throw NotYet();
        public GetInviteDetailsResponse GetInviteDetails(GetInviteDetailsRequest r) => throw NotYet();
        public GetInviteEventsResponse GetInviteEvents(GetInviteEventsRequest r) => throw NotYet();
        public GetCirclePublicKeyResponse GetCirclePublicKey(GetCirclePublicKeyRequest r) => throw NotYet();
        public RequestVerificationResponse RequestVerification(RequestVerificationRequest r) => throw NotYet();
        public RequestVerification2Response RequestVerification2(RequestVerification2Request r) => throw NotYet();
        public PullAuthVerificationRequestResponse PullAuthVerificationRequest(PullAuthVerificationRequestRequest r) => throw NotYet();
        public PullAuthVerificationRequest2Response PullAuthVerificationRequest2(PullAuthVerificationRequest2Request r) =>
            new PullAuthVerificationRequest2Response { Body = new PullAuthVerificationRequest2ResponseBody { PullAuthVerificationRequest2Result = Json(m_store.PullVerification(r.Body.authQueueName)) } };
        public GetCircleKeyResponse GetCircleKey(GetCircleKeyRequest r) => throw NotYet();
        public DeleteCircleKeyResponse DeleteCircleKey(DeleteCircleKeyRequest r)
        {
            m_store.DeleteCircleKeys(r.Body.inviteID);
            return new DeleteCircleKeyResponse { Body = new DeleteCircleKeyResponseBody() };
        }
        public DeleteInviteResponse DeleteInvite(DeleteInviteRequest r) => throw NotYet();
        public GetRAVStatusResponse GetRAVStatus(GetRAVStatusRequest r) =>
            new GetRAVStatusResponse { Body = new GetRAVStatusResponseBody { GetRAVStatusResult = m_store.GetStatusJson(r.Body.ravID) } };
        public AbandonVerificationResponse AbandonVerification(AbandonVerificationRequest r) => throw NotYet();
        public GetEncryptedMessagesResponse GetEncryptedMessages(GetEncryptedMessagesRequest r) => throw NotYet();
        public SendEncryptedMessageResponse SendEncryptedMessage(SendEncryptedMessageRequest r) => throw NotYet();
        public DoWebStuffWithCheckResponse DoWebStuffWithCheck(DoWebStuffWithCheckRequest r) => throw NotYet();
        public DownloadRequestResponse DownloadRequest(DownloadRequestRequest r) => throw NotYet();

        // The contract's Async twins share each operation's action; they run the same code.
        public Task<HelloWorldResponse> HelloWorldAsync(HelloWorldRequest r) => Task.FromResult(HelloWorld(r));
        public Task<DateTime> GetServerTimeAsync() => Task.FromResult(GetServerTime());
        public Task<CircleExistsResponse> CircleExistsAsync(CircleExistsRequest r) => Task.FromResult(CircleExists(r));
        public Task<CreateCircleResponse> CreateCircleAsync(CreateCircleRequest r) => Task.FromResult(CreateCircle(r));
        public Task<CreateCircleWithIDResponse> CreateCircleWithIDAsync(CreateCircleWithIDRequest r) => Task.FromResult(CreateCircleWithID(r));
        public Task<JoinCircleResponse> JoinCircleAsync(JoinCircleRequest r) => Task.FromResult(JoinCircle(r));
        public Task<DoWebStuffResponse> DoWebStuffAsync(DoWebStuffRequest r) => Task.FromResult(DoWebStuff(r));
        public Task<OnlineStatusResponse> OnlineStatusAsync(OnlineStatusRequest r) => Task.FromResult(OnlineStatus(r));
        public Task<StorePublicKeyResponse> StorePublicKeyAsync(StorePublicKeyRequest r) => Task.FromResult(StorePublicKey(r));
        public Task<GetPublicKeyResponse> GetPublicKeyAsync(GetPublicKeyRequest r) => Task.FromResult(GetPublicKey(r));
        public Task<JoinCircleByNameResponse> JoinCircleByNameAsync(JoinCircleByNameRequest r) => Task.FromResult(JoinCircleByName(r));
        public Task<GetInviteDetailsResponse> GetInviteDetailsAsync(GetInviteDetailsRequest r) => Task.FromResult(GetInviteDetails(r));
        public Task<GetInviteEventsResponse> GetInviteEventsAsync(GetInviteEventsRequest r) => Task.FromResult(GetInviteEvents(r));
        public Task<GetCirclePublicKeyResponse> GetCirclePublicKeyAsync(GetCirclePublicKeyRequest r) => Task.FromResult(GetCirclePublicKey(r));
        public Task<RequestVerificationResponse> RequestVerificationAsync(RequestVerificationRequest r) => Task.FromResult(RequestVerification(r));
        public Task<RequestVerification2Response> RequestVerification2Async(RequestVerification2Request r) => Task.FromResult(RequestVerification2(r));
        public Task<PullAuthVerificationRequestResponse> PullAuthVerificationRequestAsync(PullAuthVerificationRequestRequest r) => Task.FromResult(PullAuthVerificationRequest(r));
        public Task<PullAuthVerificationRequest2Response> PullAuthVerificationRequest2Async(PullAuthVerificationRequest2Request r) => Task.FromResult(PullAuthVerificationRequest2(r));
        public Task<GetCircleKeyResponse> GetCircleKeyAsync(GetCircleKeyRequest r) => Task.FromResult(GetCircleKey(r));
        public Task<DeleteCircleKeyResponse> DeleteCircleKeyAsync(DeleteCircleKeyRequest r) => Task.FromResult(DeleteCircleKey(r));
        public Task<DeleteInviteResponse> DeleteInviteAsync(DeleteInviteRequest r) => Task.FromResult(DeleteInvite(r));
        public Task<GetRAVStatusResponse> GetRAVStatusAsync(GetRAVStatusRequest r) => Task.FromResult(GetRAVStatus(r));
        public Task<AbandonVerificationResponse> AbandonVerificationAsync(AbandonVerificationRequest r) => Task.FromResult(AbandonVerification(r));
        public Task<GetEncryptedMessagesResponse> GetEncryptedMessagesAsync(GetEncryptedMessagesRequest r) => Task.FromResult(GetEncryptedMessages(r));
        public Task<SendEncryptedMessageResponse> SendEncryptedMessageAsync(SendEncryptedMessageRequest r) => Task.FromResult(SendEncryptedMessage(r));
        public Task<DoWebStuffWithCheckResponse> DoWebStuffWithCheckAsync(DoWebStuffWithCheckRequest r) => Task.FromResult(DoWebStuffWithCheck(r));
        public Task<DownloadRequestResponse> DownloadRequestAsync(DownloadRequestRequest r) => Task.FromResult(DownloadRequest(r));
    }
}
