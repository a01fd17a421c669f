namespace ServiceReference1 {
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.2")]
    public class CircleSupportSoapClient : System.ServiceModel.ClientBase<CircleSupportSoap>, CircleSupportSoap {
        public enum EndpointConfiguration {
            CircleSupportSoap,
            CircleSupportSoap12,
        }
        public CircleSupportSoapClient(EndpointConfiguration endpointConfiguration) : 
                base(CircleSupportSoapClient.GetBindingForEndpoint(endpointConfiguration), CircleSupportSoapClient.GetEndpointAddress(endpointConfiguration)) {
            this.Endpoint.Name = endpointConfiguration.ToString();
        }
        
        public CircleSupportSoapClient(EndpointConfiguration endpointConfiguration, string remoteAddress) : 
                base(CircleSupportSoapClient.GetBindingForEndpoint(endpointConfiguration), new System.ServiceModel.EndpointAddress(remoteAddress)) {
            this.Endpoint.Name = endpointConfiguration.ToString();
        }
        
        public CircleSupportSoapClient(EndpointConfiguration endpointConfiguration, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(CircleSupportSoapClient.GetBindingForEndpoint(endpointConfiguration), remoteAddress) {
            this.Endpoint.Name = endpointConfiguration.ToString();
        }
        
        public CircleSupportSoapClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        HelloWorldResponse CircleSupportSoap.HelloWorld(HelloWorldRequest request) {
            return base.Channel.HelloWorld(request);
        }
        
        public string HelloWorld() {
            HelloWorldRequest inValue = new HelloWorldRequest();
            inValue.Body = new HelloWorldRequestBody();
            HelloWorldResponse retVal = ((CircleSupportSoap)(this)).HelloWorld(inValue);
            return retVal.Body.HelloWorldResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<HelloWorldResponse> CircleSupportSoap.HelloWorldAsync(HelloWorldRequest request) {
            return base.Channel.HelloWorldAsync(request);
        }
        
        public System.Threading.Tasks.Task<HelloWorldResponse> HelloWorldAsync() {
            HelloWorldRequest inValue = new HelloWorldRequest();
            inValue.Body = new HelloWorldRequestBody();
            return ((CircleSupportSoap)(this)).HelloWorldAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        CreateCircleWithIDResponse CircleSupportSoap.CreateCircleWithID(CreateCircleWithIDRequest request) {
            return base.Channel.CreateCircleWithID(request);
        }
        
        public string CreateCircleWithID(string ownerUserID, string circleID, string ownerPublicKey, string circlePublicKey, string customerID, string customerAuthToken) {
            CreateCircleWithIDRequest inValue = new CreateCircleWithIDRequest();
            inValue.Body = new CreateCircleWithIDRequestBody();
            inValue.Body.ownerUserID = ownerUserID;
            inValue.Body.circleID = circleID;
            inValue.Body.ownerPublicKey = ownerPublicKey;
            inValue.Body.circlePublicKey = circlePublicKey;
            inValue.Body.customerID = customerID;
            inValue.Body.customerAuthToken = customerAuthToken;
            CreateCircleWithIDResponse retVal = ((CircleSupportSoap)(this)).CreateCircleWithID(inValue);
            return retVal.Body.CreateCircleWithIDResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<CreateCircleWithIDResponse> CircleSupportSoap.CreateCircleWithIDAsync(CreateCircleWithIDRequest request) {
            return base.Channel.CreateCircleWithIDAsync(request);
        }
        
        public System.Threading.Tasks.Task<CreateCircleWithIDResponse> CreateCircleWithIDAsync(string ownerUserID, string circleID, string ownerPublicKey, string circlePublicKey, string customerID, string customerAuthToken) {
            CreateCircleWithIDRequest inValue = new CreateCircleWithIDRequest();
            inValue.Body = new CreateCircleWithIDRequestBody();
            inValue.Body.ownerUserID = ownerUserID;
            inValue.Body.circleID = circleID;
            inValue.Body.ownerPublicKey = ownerPublicKey;
            inValue.Body.circlePublicKey = circlePublicKey;
            inValue.Body.customerID = customerID;
            inValue.Body.customerAuthToken = customerAuthToken;
            return ((CircleSupportSoap)(this)).CreateCircleWithIDAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        CreateCircleResponse CircleSupportSoap.CreateCircle(CreateCircleRequest request) {
            return base.Channel.CreateCircle(request);
        }
        
        public string CreateCircle(string ownerUserID, string ownerPublicKey, string circlePublicKey, string customerID, string customerAuthToken) {
            CreateCircleRequest inValue = new CreateCircleRequest();
            inValue.Body = new CreateCircleRequestBody();
            inValue.Body.ownerUserID = ownerUserID;
            inValue.Body.ownerPublicKey = ownerPublicKey;
            inValue.Body.circlePublicKey = circlePublicKey;
            inValue.Body.customerID = customerID;
            inValue.Body.customerAuthToken = customerAuthToken;
            CreateCircleResponse retVal = ((CircleSupportSoap)(this)).CreateCircle(inValue);
            return retVal.Body.CreateCircleResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<CreateCircleResponse> CircleSupportSoap.CreateCircleAsync(CreateCircleRequest request) {
            return base.Channel.CreateCircleAsync(request);
        }
        
        public System.Threading.Tasks.Task<CreateCircleResponse> CreateCircleAsync(string ownerUserID, string ownerPublicKey, string circlePublicKey, string customerID, string customerAuthToken) {
            CreateCircleRequest inValue = new CreateCircleRequest();
            inValue.Body = new CreateCircleRequestBody();
            inValue.Body.ownerUserID = ownerUserID;
            inValue.Body.ownerPublicKey = ownerPublicKey;
            inValue.Body.circlePublicKey = circlePublicKey;
            inValue.Body.customerID = customerID;
            inValue.Body.customerAuthToken = customerAuthToken;
            return ((CircleSupportSoap)(this)).CreateCircleAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        CircleExistsResponse CircleSupportSoap.CircleExists(CircleExistsRequest request) {
            return base.Channel.CircleExists(request);
        }
        
        public bool CircleExists(string circleID, string customerID) {
            CircleExistsRequest inValue = new CircleExistsRequest();
            inValue.Body = new CircleExistsRequestBody();
            inValue.Body.circleID = circleID;
            inValue.Body.customerID = customerID;
            CircleExistsResponse retVal = ((CircleSupportSoap)(this)).CircleExists(inValue);
            return retVal.Body.CircleExistsResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<CircleExistsResponse> CircleSupportSoap.CircleExistsAsync(CircleExistsRequest request) {
            return base.Channel.CircleExistsAsync(request);
        }
        
        public System.Threading.Tasks.Task<CircleExistsResponse> CircleExistsAsync(string circleID, string customerID) {
            CircleExistsRequest inValue = new CircleExistsRequest();
            inValue.Body = new CircleExistsRequestBody();
            inValue.Body.circleID = circleID;
            inValue.Body.customerID = customerID;
            return ((CircleSupportSoap)(this)).CircleExistsAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        JoinCircleByNameResponse CircleSupportSoap.JoinCircleByName(JoinCircleByNameRequest request) {
            return base.Channel.JoinCircleByName(request);
        }
        
        public string JoinCircleByName(string circleContainerName, string userID, bool bReadAccess, bool bWriteAccess) {
            JoinCircleByNameRequest inValue = new JoinCircleByNameRequest();
            inValue.Body = new JoinCircleByNameRequestBody();
            inValue.Body.circleContainerName = circleContainerName;
            inValue.Body.userID = userID;
            inValue.Body.bReadAccess = bReadAccess;
            inValue.Body.bWriteAccess = bWriteAccess;
            JoinCircleByNameResponse retVal = ((CircleSupportSoap)(this)).JoinCircleByName(inValue);
            return retVal.Body.JoinCircleByNameResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<JoinCircleByNameResponse> CircleSupportSoap.JoinCircleByNameAsync(JoinCircleByNameRequest request) {
            return base.Channel.JoinCircleByNameAsync(request);
        }
        
        public System.Threading.Tasks.Task<JoinCircleByNameResponse> JoinCircleByNameAsync(string circleContainerName, string userID, bool bReadAccess, bool bWriteAccess) {
            JoinCircleByNameRequest inValue = new JoinCircleByNameRequest();
            inValue.Body = new JoinCircleByNameRequestBody();
            inValue.Body.circleContainerName = circleContainerName;
            inValue.Body.userID = userID;
            inValue.Body.bReadAccess = bReadAccess;
            inValue.Body.bWriteAccess = bWriteAccess;
            return ((CircleSupportSoap)(this)).JoinCircleByNameAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        JoinCircleResponse CircleSupportSoap.JoinCircle(JoinCircleRequest request) {
            return base.Channel.JoinCircle(request);
        }
        
        public string JoinCircle(string circleID, string userID, bool bReadAccess, bool bWriteAccess, string customerID) {
            JoinCircleRequest inValue = new JoinCircleRequest();
            inValue.Body = new JoinCircleRequestBody();
            inValue.Body.circleID = circleID;
            inValue.Body.userID = userID;
            inValue.Body.bReadAccess = bReadAccess;
            inValue.Body.bWriteAccess = bWriteAccess;
            inValue.Body.customerID = customerID;
            JoinCircleResponse retVal = ((CircleSupportSoap)(this)).JoinCircle(inValue);
            return retVal.Body.JoinCircleResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<JoinCircleResponse> CircleSupportSoap.JoinCircleAsync(JoinCircleRequest request) {
            return base.Channel.JoinCircleAsync(request);
        }
        
        public System.Threading.Tasks.Task<JoinCircleResponse> JoinCircleAsync(string circleID, string userID, bool bReadAccess, bool bWriteAccess, string customerID) {
            JoinCircleRequest inValue = new JoinCircleRequest();
            inValue.Body = new JoinCircleRequestBody();
            inValue.Body.circleID = circleID;
            inValue.Body.userID = userID;
            inValue.Body.bReadAccess = bReadAccess;
            inValue.Body.bWriteAccess = bWriteAccess;
            inValue.Body.customerID = customerID;
            return ((CircleSupportSoap)(this)).JoinCircleAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetPublicKeyResponse CircleSupportSoap.GetPublicKey(GetPublicKeyRequest request) {
            return base.Channel.GetPublicKey(request);
        }
        
        public string GetPublicKey(string id) {
            GetPublicKeyRequest inValue = new GetPublicKeyRequest();
            inValue.Body = new GetPublicKeyRequestBody();
            inValue.Body.id = id;
            GetPublicKeyResponse retVal = ((CircleSupportSoap)(this)).GetPublicKey(inValue);
            return retVal.Body.GetPublicKeyResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<GetPublicKeyResponse> CircleSupportSoap.GetPublicKeyAsync(GetPublicKeyRequest request) {
            return base.Channel.GetPublicKeyAsync(request);
        }
        
        public System.Threading.Tasks.Task<GetPublicKeyResponse> GetPublicKeyAsync(string id) {
            GetPublicKeyRequest inValue = new GetPublicKeyRequest();
            inValue.Body = new GetPublicKeyRequestBody();
            inValue.Body.id = id;
            return ((CircleSupportSoap)(this)).GetPublicKeyAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetInviteDetailsResponse CircleSupportSoap.GetInviteDetails(GetInviteDetailsRequest request) {
            return base.Channel.GetInviteDetails(request);
        }
        
        public string GetInviteDetails(string inviteID) {
            GetInviteDetailsRequest inValue = new GetInviteDetailsRequest();
            inValue.Body = new GetInviteDetailsRequestBody();
            inValue.Body.inviteID = inviteID;
            GetInviteDetailsResponse retVal = ((CircleSupportSoap)(this)).GetInviteDetails(inValue);
            return retVal.Body.GetInviteDetailsResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<GetInviteDetailsResponse> CircleSupportSoap.GetInviteDetailsAsync(GetInviteDetailsRequest request) {
            return base.Channel.GetInviteDetailsAsync(request);
        }
        
        public System.Threading.Tasks.Task<GetInviteDetailsResponse> GetInviteDetailsAsync(string inviteID) {
            GetInviteDetailsRequest inValue = new GetInviteDetailsRequest();
            inValue.Body = new GetInviteDetailsRequestBody();
            inValue.Body.inviteID = inviteID;
            return ((CircleSupportSoap)(this)).GetInviteDetailsAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetInviteEventsResponse CircleSupportSoap.GetInviteEvents(GetInviteEventsRequest request) {
            return base.Channel.GetInviteEvents(request);
        }
        
        public string GetInviteEvents(string inviteID) {
            GetInviteEventsRequest inValue = new GetInviteEventsRequest();
            inValue.Body = new GetInviteEventsRequestBody();
            inValue.Body.inviteID = inviteID;
            GetInviteEventsResponse retVal = ((CircleSupportSoap)(this)).GetInviteEvents(inValue);
            return retVal.Body.GetInviteEventsResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<GetInviteEventsResponse> CircleSupportSoap.GetInviteEventsAsync(GetInviteEventsRequest request) {
            return base.Channel.GetInviteEventsAsync(request);
        }
        
        public System.Threading.Tasks.Task<GetInviteEventsResponse> GetInviteEventsAsync(string inviteID) {
            GetInviteEventsRequest inValue = new GetInviteEventsRequest();
            inValue.Body = new GetInviteEventsRequestBody();
            inValue.Body.inviteID = inviteID;
            return ((CircleSupportSoap)(this)).GetInviteEventsAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetCirclePublicKeyResponse CircleSupportSoap.GetCirclePublicKey(GetCirclePublicKeyRequest request) {
            return base.Channel.GetCirclePublicKey(request);
        }
        
        public string GetCirclePublicKey(string inviteID) {
            GetCirclePublicKeyRequest inValue = new GetCirclePublicKeyRequest();
            inValue.Body = new GetCirclePublicKeyRequestBody();
            inValue.Body.inviteID = inviteID;
            GetCirclePublicKeyResponse retVal = ((CircleSupportSoap)(this)).GetCirclePublicKey(inValue);
            return retVal.Body.GetCirclePublicKeyResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<GetCirclePublicKeyResponse> CircleSupportSoap.GetCirclePublicKeyAsync(GetCirclePublicKeyRequest request) {
            return base.Channel.GetCirclePublicKeyAsync(request);
        }
        
        public System.Threading.Tasks.Task<GetCirclePublicKeyResponse> GetCirclePublicKeyAsync(string inviteID) {
            GetCirclePublicKeyRequest inValue = new GetCirclePublicKeyRequest();
            inValue.Body = new GetCirclePublicKeyRequestBody();
            inValue.Body.inviteID = inviteID;
            return ((CircleSupportSoap)(this)).GetCirclePublicKeyAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        RequestVerificationResponse CircleSupportSoap.RequestVerification(RequestVerificationRequest request) {
            return base.Channel.RequestVerification(request);
        }
        
        public string RequestVerification(string inviteID, string authCode, string deviceProfileID, string inviteePublicKey) {
            RequestVerificationRequest inValue = new RequestVerificationRequest();
            inValue.Body = new RequestVerificationRequestBody();
            inValue.Body.inviteID = inviteID;
            inValue.Body.authCode = authCode;
            inValue.Body.deviceProfileID = deviceProfileID;
            inValue.Body.inviteePublicKey = inviteePublicKey;
            RequestVerificationResponse retVal = ((CircleSupportSoap)(this)).RequestVerification(inValue);
            return retVal.Body.RequestVerificationResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<RequestVerificationResponse> CircleSupportSoap.RequestVerificationAsync(RequestVerificationRequest request) {
            return base.Channel.RequestVerificationAsync(request);
        }
        
        public System.Threading.Tasks.Task<RequestVerificationResponse> RequestVerificationAsync(string inviteID, string authCode, string deviceProfileID, string inviteePublicKey) {
            RequestVerificationRequest inValue = new RequestVerificationRequest();
            inValue.Body = new RequestVerificationRequestBody();
            inValue.Body.inviteID = inviteID;
            inValue.Body.authCode = authCode;
            inValue.Body.deviceProfileID = deviceProfileID;
            inValue.Body.inviteePublicKey = inviteePublicKey;
            return ((CircleSupportSoap)(this)).RequestVerificationAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        RequestVerification2Response CircleSupportSoap.RequestVerification2(RequestVerification2Request request) {
            return base.Channel.RequestVerification2(request);
        }
        
        public string RequestVerification2(string inviteID, string authCode, string deviceProfileID, string inviteePublicKey) {
            RequestVerification2Request inValue = new RequestVerification2Request();
            inValue.Body = new RequestVerification2RequestBody();
            inValue.Body.inviteID = inviteID;
            inValue.Body.authCode = authCode;
            inValue.Body.deviceProfileID = deviceProfileID;
            inValue.Body.inviteePublicKey = inviteePublicKey;
            RequestVerification2Response retVal = ((CircleSupportSoap)(this)).RequestVerification2(inValue);
            return retVal.Body.RequestVerification2Result;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<RequestVerification2Response> CircleSupportSoap.RequestVerification2Async(RequestVerification2Request request) {
            return base.Channel.RequestVerification2Async(request);
        }
        
        public System.Threading.Tasks.Task<RequestVerification2Response> RequestVerification2Async(string inviteID, string authCode, string deviceProfileID, string inviteePublicKey) {
            RequestVerification2Request inValue = new RequestVerification2Request();
            inValue.Body = new RequestVerification2RequestBody();
            inValue.Body.inviteID = inviteID;
            inValue.Body.authCode = authCode;
            inValue.Body.deviceProfileID = deviceProfileID;
            inValue.Body.inviteePublicKey = inviteePublicKey;
            return ((CircleSupportSoap)(this)).RequestVerification2Async(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        PullAuthVerificationRequestResponse CircleSupportSoap.PullAuthVerificationRequest(PullAuthVerificationRequestRequest request) {
            return base.Channel.PullAuthVerificationRequest(request);
        }
        
        public string PullAuthVerificationRequest(string authQueueName) {
            PullAuthVerificationRequestRequest inValue = new PullAuthVerificationRequestRequest();
            inValue.Body = new PullAuthVerificationRequestRequestBody();
            inValue.Body.authQueueName = authQueueName;
            PullAuthVerificationRequestResponse retVal = ((CircleSupportSoap)(this)).PullAuthVerificationRequest(inValue);
            return retVal.Body.PullAuthVerificationRequestResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<PullAuthVerificationRequestResponse> CircleSupportSoap.PullAuthVerificationRequestAsync(PullAuthVerificationRequestRequest request) {
            return base.Channel.PullAuthVerificationRequestAsync(request);
        }
        
        public System.Threading.Tasks.Task<PullAuthVerificationRequestResponse> PullAuthVerificationRequestAsync(string authQueueName) {
            PullAuthVerificationRequestRequest inValue = new PullAuthVerificationRequestRequest();
            inValue.Body = new PullAuthVerificationRequestRequestBody();
            inValue.Body.authQueueName = authQueueName;
            return ((CircleSupportSoap)(this)).PullAuthVerificationRequestAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        PullAuthVerificationRequest2Response CircleSupportSoap.PullAuthVerificationRequest2(PullAuthVerificationRequest2Request request) {
            return base.Channel.PullAuthVerificationRequest2(request);
        }
        
        public string PullAuthVerificationRequest2(string authQueueName, string pullerDeviceProfileId) {
            PullAuthVerificationRequest2Request inValue = new PullAuthVerificationRequest2Request();
            inValue.Body = new PullAuthVerificationRequest2RequestBody();
            inValue.Body.authQueueName = authQueueName;
            inValue.Body.pullerDeviceProfileId = pullerDeviceProfileId;
            PullAuthVerificationRequest2Response retVal = ((CircleSupportSoap)(this)).PullAuthVerificationRequest2(inValue);
            return retVal.Body.PullAuthVerificationRequest2Result;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<PullAuthVerificationRequest2Response> CircleSupportSoap.PullAuthVerificationRequest2Async(PullAuthVerificationRequest2Request request) {
            return base.Channel.PullAuthVerificationRequest2Async(request);
        }
        
        public System.Threading.Tasks.Task<PullAuthVerificationRequest2Response> PullAuthVerificationRequest2Async(string authQueueName, string pullerDeviceProfileId) {
            PullAuthVerificationRequest2Request inValue = new PullAuthVerificationRequest2Request();
            inValue.Body = new PullAuthVerificationRequest2RequestBody();
            inValue.Body.authQueueName = authQueueName;
            inValue.Body.pullerDeviceProfileId = pullerDeviceProfileId;
            return ((CircleSupportSoap)(this)).PullAuthVerificationRequest2Async(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetCircleKeyResponse CircleSupportSoap.GetCircleKey(GetCircleKeyRequest request) {
            return base.Channel.GetCircleKey(request);
        }
        
        public string GetCircleKey(string inviteID) {
            GetCircleKeyRequest inValue = new GetCircleKeyRequest();
            inValue.Body = new GetCircleKeyRequestBody();
            inValue.Body.inviteID = inviteID;
            GetCircleKeyResponse retVal = ((CircleSupportSoap)(this)).GetCircleKey(inValue);
            return retVal.Body.GetCircleKeyResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<GetCircleKeyResponse> CircleSupportSoap.GetCircleKeyAsync(GetCircleKeyRequest request) {
            return base.Channel.GetCircleKeyAsync(request);
        }
        
        public System.Threading.Tasks.Task<GetCircleKeyResponse> GetCircleKeyAsync(string inviteID) {
            GetCircleKeyRequest inValue = new GetCircleKeyRequest();
            inValue.Body = new GetCircleKeyRequestBody();
            inValue.Body.inviteID = inviteID;
            return ((CircleSupportSoap)(this)).GetCircleKeyAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        DeleteCircleKeyResponse CircleSupportSoap.DeleteCircleKey(DeleteCircleKeyRequest request) {
            return base.Channel.DeleteCircleKey(request);
        }
        
        public void DeleteCircleKey(string inviteID) {
            DeleteCircleKeyRequest inValue = new DeleteCircleKeyRequest();
            inValue.Body = new DeleteCircleKeyRequestBody();
            inValue.Body.inviteID = inviteID;
            ((CircleSupportSoap)(this)).DeleteCircleKey(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<DeleteCircleKeyResponse> CircleSupportSoap.DeleteCircleKeyAsync(DeleteCircleKeyRequest request) {
            return base.Channel.DeleteCircleKeyAsync(request);
        }
        
        public System.Threading.Tasks.Task<DeleteCircleKeyResponse> DeleteCircleKeyAsync(string inviteID) {
            DeleteCircleKeyRequest inValue = new DeleteCircleKeyRequest();
            inValue.Body = new DeleteCircleKeyRequestBody();
            inValue.Body.inviteID = inviteID;
            return ((CircleSupportSoap)(this)).DeleteCircleKeyAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        DeleteInviteResponse CircleSupportSoap.DeleteInvite(DeleteInviteRequest request) {
            return base.Channel.DeleteInvite(request);
        }
        
        public void DeleteInvite(string inviteID) {
            DeleteInviteRequest inValue = new DeleteInviteRequest();
            inValue.Body = new DeleteInviteRequestBody();
            inValue.Body.inviteID = inviteID;
            ((CircleSupportSoap)(this)).DeleteInvite(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<DeleteInviteResponse> CircleSupportSoap.DeleteInviteAsync(DeleteInviteRequest request) {
            return base.Channel.DeleteInviteAsync(request);
        }
        
        public System.Threading.Tasks.Task<DeleteInviteResponse> DeleteInviteAsync(string inviteID) {
            DeleteInviteRequest inValue = new DeleteInviteRequest();
            inValue.Body = new DeleteInviteRequestBody();
            inValue.Body.inviteID = inviteID;
            return ((CircleSupportSoap)(this)).DeleteInviteAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetRAVStatusResponse CircleSupportSoap.GetRAVStatus(GetRAVStatusRequest request) {
            return base.Channel.GetRAVStatus(request);
        }
        
        public string GetRAVStatus(string ravID) {
            GetRAVStatusRequest inValue = new GetRAVStatusRequest();
            inValue.Body = new GetRAVStatusRequestBody();
            inValue.Body.ravID = ravID;
            GetRAVStatusResponse retVal = ((CircleSupportSoap)(this)).GetRAVStatus(inValue);
            return retVal.Body.GetRAVStatusResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<GetRAVStatusResponse> CircleSupportSoap.GetRAVStatusAsync(GetRAVStatusRequest request) {
            return base.Channel.GetRAVStatusAsync(request);
        }
        
        public System.Threading.Tasks.Task<GetRAVStatusResponse> GetRAVStatusAsync(string ravID) {
            GetRAVStatusRequest inValue = new GetRAVStatusRequest();
            inValue.Body = new GetRAVStatusRequestBody();
            inValue.Body.ravID = ravID;
            return ((CircleSupportSoap)(this)).GetRAVStatusAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        AbandonVerificationResponse CircleSupportSoap.AbandonVerification(AbandonVerificationRequest request) {
            return base.Channel.AbandonVerification(request);
        }
        
        public void AbandonVerification(string inviteID, string lockToken) {
            AbandonVerificationRequest inValue = new AbandonVerificationRequest();
            inValue.Body = new AbandonVerificationRequestBody();
            inValue.Body.inviteID = inviteID;
            inValue.Body.lockToken = lockToken;
            ((CircleSupportSoap)(this)).AbandonVerification(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<AbandonVerificationResponse> CircleSupportSoap.AbandonVerificationAsync(AbandonVerificationRequest request) {
            return base.Channel.AbandonVerificationAsync(request);
        }
        
        public System.Threading.Tasks.Task<AbandonVerificationResponse> AbandonVerificationAsync(string inviteID, string lockToken) {
            AbandonVerificationRequest inValue = new AbandonVerificationRequest();
            inValue.Body = new AbandonVerificationRequestBody();
            inValue.Body.inviteID = inviteID;
            inValue.Body.lockToken = lockToken;
            return ((CircleSupportSoap)(this)).AbandonVerificationAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        OnlineStatusResponse CircleSupportSoap.OnlineStatus(OnlineStatusRequest request) {
            return base.Channel.OnlineStatus(request);
        }
        
        public PeerStatus[] OnlineStatus(string circleID, string customerID) {
            OnlineStatusRequest inValue = new OnlineStatusRequest();
            inValue.Body = new OnlineStatusRequestBody();
            inValue.Body.circleID = circleID;
            inValue.Body.customerID = customerID;
            OnlineStatusResponse retVal = ((CircleSupportSoap)(this)).OnlineStatus(inValue);
            return retVal.Body.OnlineStatusResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<OnlineStatusResponse> CircleSupportSoap.OnlineStatusAsync(OnlineStatusRequest request) {
            return base.Channel.OnlineStatusAsync(request);
        }
        
        public System.Threading.Tasks.Task<OnlineStatusResponse> OnlineStatusAsync(string circleID, string customerID) {
            OnlineStatusRequest inValue = new OnlineStatusRequest();
            inValue.Body = new OnlineStatusRequestBody();
            inValue.Body.circleID = circleID;
            inValue.Body.customerID = customerID;
            return ((CircleSupportSoap)(this)).OnlineStatusAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        StorePublicKeyResponse CircleSupportSoap.StorePublicKey(StorePublicKeyRequest request) {
            return base.Channel.StorePublicKey(request);
        }
        
        public string StorePublicKey(string deviceID, string publicKey) {
            StorePublicKeyRequest inValue = new StorePublicKeyRequest();
            inValue.Body = new StorePublicKeyRequestBody();
            inValue.Body.deviceID = deviceID;
            inValue.Body.publicKey = publicKey;
            StorePublicKeyResponse retVal = ((CircleSupportSoap)(this)).StorePublicKey(inValue);
            return retVal.Body.StorePublicKeyResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<StorePublicKeyResponse> CircleSupportSoap.StorePublicKeyAsync(StorePublicKeyRequest request) {
            return base.Channel.StorePublicKeyAsync(request);
        }
        
        public System.Threading.Tasks.Task<StorePublicKeyResponse> StorePublicKeyAsync(string deviceID, string publicKey) {
            StorePublicKeyRequest inValue = new StorePublicKeyRequest();
            inValue.Body = new StorePublicKeyRequestBody();
            inValue.Body.deviceID = deviceID;
            inValue.Body.publicKey = publicKey;
            return ((CircleSupportSoap)(this)).StorePublicKeyAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetEncryptedMessagesResponse CircleSupportSoap.GetEncryptedMessages(GetEncryptedMessagesRequest request) {
            return base.Channel.GetEncryptedMessages(request);
        }
        
        public string GetEncryptedMessages(string deviceID, int sinceMsgID) {
            GetEncryptedMessagesRequest inValue = new GetEncryptedMessagesRequest();
            inValue.Body = new GetEncryptedMessagesRequestBody();
            inValue.Body.deviceID = deviceID;
            inValue.Body.sinceMsgID = sinceMsgID;
            GetEncryptedMessagesResponse retVal = ((CircleSupportSoap)(this)).GetEncryptedMessages(inValue);
            return retVal.Body.GetEncryptedMessagesResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<GetEncryptedMessagesResponse> CircleSupportSoap.GetEncryptedMessagesAsync(GetEncryptedMessagesRequest request) {
            return base.Channel.GetEncryptedMessagesAsync(request);
        }
        
        public System.Threading.Tasks.Task<GetEncryptedMessagesResponse> GetEncryptedMessagesAsync(string deviceID, int sinceMsgID) {
            GetEncryptedMessagesRequest inValue = new GetEncryptedMessagesRequest();
            inValue.Body = new GetEncryptedMessagesRequestBody();
            inValue.Body.deviceID = deviceID;
            inValue.Body.sinceMsgID = sinceMsgID;
            return ((CircleSupportSoap)(this)).GetEncryptedMessagesAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SendEncryptedMessageResponse CircleSupportSoap.SendEncryptedMessage(SendEncryptedMessageRequest request) {
            return base.Channel.SendEncryptedMessage(request);
        }
        
        public string SendEncryptedMessage(string deviceID, string jsonMsgToSend) {
            SendEncryptedMessageRequest inValue = new SendEncryptedMessageRequest();
            inValue.Body = new SendEncryptedMessageRequestBody();
            inValue.Body.deviceID = deviceID;
            inValue.Body.jsonMsgToSend = jsonMsgToSend;
            SendEncryptedMessageResponse retVal = ((CircleSupportSoap)(this)).SendEncryptedMessage(inValue);
            return retVal.Body.SendEncryptedMessageResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<SendEncryptedMessageResponse> CircleSupportSoap.SendEncryptedMessageAsync(SendEncryptedMessageRequest request) {
            return base.Channel.SendEncryptedMessageAsync(request);
        }
        
        public System.Threading.Tasks.Task<SendEncryptedMessageResponse> SendEncryptedMessageAsync(string deviceID, string jsonMsgToSend) {
            SendEncryptedMessageRequest inValue = new SendEncryptedMessageRequest();
            inValue.Body = new SendEncryptedMessageRequestBody();
            inValue.Body.deviceID = deviceID;
            inValue.Body.jsonMsgToSend = jsonMsgToSend;
            return ((CircleSupportSoap)(this)).SendEncryptedMessageAsync(inValue);
        }
        
        public System.DateTime GetServerTime() {
            return base.Channel.GetServerTime();
        }
        
        public System.Threading.Tasks.Task<System.DateTime> GetServerTimeAsync() {
            return base.Channel.GetServerTimeAsync();
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        DoWebStuffWithCheckResponse CircleSupportSoap.DoWebStuffWithCheck(DoWebStuffWithCheckRequest request) {
            return base.Channel.DoWebStuffWithCheck(request);
        }
        
        public string DoWebStuffWithCheck(string circleid, string data, byte[] signed) {
            DoWebStuffWithCheckRequest inValue = new DoWebStuffWithCheckRequest();
            inValue.Body = new DoWebStuffWithCheckRequestBody();
            inValue.Body.circleid = circleid;
            inValue.Body.data = data;
            inValue.Body.signed = signed;
            DoWebStuffWithCheckResponse retVal = ((CircleSupportSoap)(this)).DoWebStuffWithCheck(inValue);
            return retVal.Body.DoWebStuffWithCheckResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<DoWebStuffWithCheckResponse> CircleSupportSoap.DoWebStuffWithCheckAsync(DoWebStuffWithCheckRequest request) {
            return base.Channel.DoWebStuffWithCheckAsync(request);
        }
        
        public System.Threading.Tasks.Task<DoWebStuffWithCheckResponse> DoWebStuffWithCheckAsync(string circleid, string data, byte[] signed) {
            DoWebStuffWithCheckRequest inValue = new DoWebStuffWithCheckRequest();
            inValue.Body = new DoWebStuffWithCheckRequestBody();
            inValue.Body.circleid = circleid;
            inValue.Body.data = data;
            inValue.Body.signed = signed;
            return ((CircleSupportSoap)(this)).DoWebStuffWithCheckAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        DoWebStuffResponse CircleSupportSoap.DoWebStuff(DoWebStuffRequest request) {
            return base.Channel.DoWebStuff(request);
        }
        
        public string DoWebStuff(string circleid, string data) {
            DoWebStuffRequest inValue = new DoWebStuffRequest();
            inValue.Body = new DoWebStuffRequestBody();
            inValue.Body.circleid = circleid;
            inValue.Body.data = data;
            DoWebStuffResponse retVal = ((CircleSupportSoap)(this)).DoWebStuff(inValue);
            return retVal.Body.DoWebStuffResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<DoWebStuffResponse> CircleSupportSoap.DoWebStuffAsync(DoWebStuffRequest request) {
            return base.Channel.DoWebStuffAsync(request);
        }
        
        public System.Threading.Tasks.Task<DoWebStuffResponse> DoWebStuffAsync(string circleid, string data) {
            DoWebStuffRequest inValue = new DoWebStuffRequest();
            inValue.Body = new DoWebStuffRequestBody();
            inValue.Body.circleid = circleid;
            inValue.Body.data = data;
            return ((CircleSupportSoap)(this)).DoWebStuffAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        DownloadRequestResponse CircleSupportSoap.DownloadRequest(DownloadRequestRequest request) {
            return base.Channel.DownloadRequest(request);
        }
        
        public string DownloadRequest(string name, string email, string phone) {
            DownloadRequestRequest inValue = new DownloadRequestRequest();
            inValue.Body = new DownloadRequestRequestBody();
            inValue.Body.name = name;
            inValue.Body.email = email;
            inValue.Body.phone = phone;
            DownloadRequestResponse retVal = ((CircleSupportSoap)(this)).DownloadRequest(inValue);
            return retVal.Body.DownloadRequestResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<DownloadRequestResponse> CircleSupportSoap.DownloadRequestAsync(DownloadRequestRequest request) {
            return base.Channel.DownloadRequestAsync(request);
        }
        
        public System.Threading.Tasks.Task<DownloadRequestResponse> DownloadRequestAsync(string name, string email, string phone) {
            DownloadRequestRequest inValue = new DownloadRequestRequest();
            inValue.Body = new DownloadRequestRequestBody();
            inValue.Body.name = name;
            inValue.Body.email = email;
            inValue.Body.phone = phone;
            return ((CircleSupportSoap)(this)).DownloadRequestAsync(inValue);
        }
        
        public virtual System.Threading.Tasks.Task OpenAsync() {
            return System.Threading.Tasks.Task.Factory.FromAsync(((System.ServiceModel.ICommunicationObject)(this)).BeginOpen(null, null), new System.Action<System.IAsyncResult>(((System.ServiceModel.ICommunicationObject)(this)).EndOpen));
        }
        
        public virtual System.Threading.Tasks.Task CloseAsync() {
            return System.Threading.Tasks.Task.Factory.FromAsync(((System.ServiceModel.ICommunicationObject)(this)).BeginClose(null, null), new System.Action<System.IAsyncResult>(((System.ServiceModel.ICommunicationObject)(this)).EndClose));
        }
        
        private static System.ServiceModel.Channels.Binding GetBindingForEndpoint(EndpointConfiguration endpointConfiguration) {
            if ((endpointConfiguration == EndpointConfiguration.CircleSupportSoap)) {
                System.ServiceModel.BasicHttpBinding result = new System.ServiceModel.BasicHttpBinding();
                result.MaxBufferSize = 2147483647;
                result.ReaderQuotas = System.Xml.XmlDictionaryReaderQuotas.Max;
                result.MaxReceivedMessageSize = 2147483647;
                result.AllowCookies = true;
                result.Security.Mode = System.ServiceModel.BasicHttpSecurityMode.Transport;
                return result;
            }
            if ((endpointConfiguration == EndpointConfiguration.CircleSupportSoap12)) {
                System.ServiceModel.Channels.CustomBinding result = new System.ServiceModel.Channels.CustomBinding();
                System.ServiceModel.Channels.TextMessageEncodingBindingElement textBindingElement = new System.ServiceModel.Channels.TextMessageEncodingBindingElement();
                textBindingElement.MessageVersion = System.ServiceModel.Channels.MessageVersion.CreateVersion(System.ServiceModel.EnvelopeVersion.Soap12, System.ServiceModel.Channels.AddressingVersion.None);
                result.Elements.Add(textBindingElement);
                System.ServiceModel.Channels.HttpsTransportBindingElement httpsBindingElement = new System.ServiceModel.Channels.HttpsTransportBindingElement();
                httpsBindingElement.AllowCookies = true;
                httpsBindingElement.MaxBufferSize = 2147483647;
                httpsBindingElement.MaxReceivedMessageSize = 2147483647;
                result.Elements.Add(httpsBindingElement);
                return result;
            }
            throw new System.InvalidOperationException(string.Format("Could not find endpoint with name \'{0}\'.", endpointConfiguration));
        }
        
        private static System.ServiceModel.EndpointAddress GetEndpointAddress(EndpointConfiguration endpointConfiguration) {
            if ((endpointConfiguration == EndpointConfiguration.CircleSupportSoap)) {
                return new System.ServiceModel.EndpointAddress("https://circlesupport.example/CircleSupport.asmx");
            }
            if ((endpointConfiguration == EndpointConfiguration.CircleSupportSoap12)) {
                return new System.ServiceModel.EndpointAddress("https://circlesupport.example/CircleSupport.asmx");
            }
            throw new System.InvalidOperationException(string.Format("Could not find endpoint with name \'{0}\'.", endpointConfiguration));
        }
    }
}
