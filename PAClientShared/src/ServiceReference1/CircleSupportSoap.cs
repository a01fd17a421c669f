namespace ServiceReference1 {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.2")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="ServiceReference1.CircleSupportSoap")]
    public interface CircleSupportSoap {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/HelloWorld", ReplyAction="*")]
        ServiceReference1.HelloWorldResponse HelloWorld(ServiceReference1.HelloWorldRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/HelloWorld", ReplyAction="*")]
        System.Threading.Tasks.Task<ServiceReference1.HelloWorldResponse> HelloWorldAsync(ServiceReference1.HelloWorldRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/CreateCircleWithID", ReplyAction="*")]
        ServiceReference1.CreateCircleWithIDResponse CreateCircleWithID(ServiceReference1.CreateCircleWithIDRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/CreateCircleWithID", ReplyAction="*")]
        System.Threading.Tasks.Task<ServiceReference1.CreateCircleWithIDResponse> CreateCircleWithIDAsync(ServiceReference1.CreateCircleWithIDRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/CreateCircle", ReplyAction="*")]
        ServiceReference1.CreateCircleResponse CreateCircle(ServiceReference1.CreateCircleRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/CreateCircle", ReplyAction="*")]
        System.Threading.Tasks.Task<ServiceReference1.CreateCircleResponse> CreateCircleAsync(ServiceReference1.CreateCircleRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/CircleExists", ReplyAction="*")]
        ServiceReference1.CircleExistsResponse CircleExists(ServiceReference1.CircleExistsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/CircleExists", ReplyAction="*")]
        System.Threading.Tasks.Task<ServiceReference1.CircleExistsResponse> CircleExistsAsync(ServiceReference1.CircleExistsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/JoinCircleByName", ReplyAction="*")]
        ServiceReference1.JoinCircleByNameResponse JoinCircleByName(ServiceReference1.JoinCircleByNameRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/JoinCircleByName", ReplyAction="*")]
        System.Threading.Tasks.Task<ServiceReference1.JoinCircleByNameResponse> JoinCircleByNameAsync(ServiceReference1.JoinCircleByNameRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/JoinCircle", ReplyAction="*")]
        ServiceReference1.JoinCircleResponse JoinCircle(ServiceReference1.JoinCircleRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/JoinCircle", ReplyAction="*")]
        System.Threading.Tasks.Task<ServiceReference1.JoinCircleResponse> JoinCircleAsync(ServiceReference1.JoinCircleRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetPublicKey", ReplyAction="*")]
        ServiceReference1.GetPublicKeyResponse GetPublicKey(ServiceReference1.GetPublicKeyRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetPublicKey", ReplyAction="*")]
        System.Threading.Tasks.Task<ServiceReference1.GetPublicKeyResponse> GetPublicKeyAsync(ServiceReference1.GetPublicKeyRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetInviteDetails", ReplyAction="*")]
        ServiceReference1.GetInviteDetailsResponse GetInviteDetails(ServiceReference1.GetInviteDetailsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetInviteDetails", ReplyAction="*")]
        System.Threading.Tasks.Task<ServiceReference1.GetInviteDetailsResponse> GetInviteDetailsAsync(ServiceReference1.GetInviteDetailsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetInviteEvents", ReplyAction="*")]
        ServiceReference1.GetInviteEventsResponse GetInviteEvents(ServiceReference1.GetInviteEventsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetInviteEvents", ReplyAction="*")]
        System.Threading.Tasks.Task<ServiceReference1.GetInviteEventsResponse> GetInviteEventsAsync(ServiceReference1.GetInviteEventsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetCirclePublicKey", ReplyAction="*")]
        ServiceReference1.GetCirclePublicKeyResponse GetCirclePublicKey(ServiceReference1.GetCirclePublicKeyRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetCirclePublicKey", ReplyAction="*")]
        System.Threading.Tasks.Task<ServiceReference1.GetCirclePublicKeyResponse> GetCirclePublicKeyAsync(ServiceReference1.GetCirclePublicKeyRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/RequestVerification", ReplyAction="*")]
        ServiceReference1.RequestVerificationResponse RequestVerification(ServiceReference1.RequestVerificationRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/RequestVerification", ReplyAction="*")]
        System.Threading.Tasks.Task<ServiceReference1.RequestVerificationResponse> RequestVerificationAsync(ServiceReference1.RequestVerificationRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/RequestVerification2", ReplyAction="*")]
        ServiceReference1.RequestVerification2Response RequestVerification2(ServiceReference1.RequestVerification2Request request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/RequestVerification2", ReplyAction="*")]
        System.Threading.Tasks.Task<ServiceReference1.RequestVerification2Response> RequestVerification2Async(ServiceReference1.RequestVerification2Request request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/PullAuthVerificationRequest", ReplyAction="*")]
        ServiceReference1.PullAuthVerificationRequestResponse PullAuthVerificationRequest(ServiceReference1.PullAuthVerificationRequestRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/PullAuthVerificationRequest", ReplyAction="*")]
        System.Threading.Tasks.Task<ServiceReference1.PullAuthVerificationRequestResponse> PullAuthVerificationRequestAsync(ServiceReference1.PullAuthVerificationRequestRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/PullAuthVerificationRequest2", ReplyAction="*")]
        ServiceReference1.PullAuthVerificationRequest2Response PullAuthVerificationRequest2(ServiceReference1.PullAuthVerificationRequest2Request request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/PullAuthVerificationRequest2", ReplyAction="*")]
        System.Threading.Tasks.Task<ServiceReference1.PullAuthVerificationRequest2Response> PullAuthVerificationRequest2Async(ServiceReference1.PullAuthVerificationRequest2Request request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetCircleKey", ReplyAction="*")]
        ServiceReference1.GetCircleKeyResponse GetCircleKey(ServiceReference1.GetCircleKeyRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetCircleKey", ReplyAction="*")]
        System.Threading.Tasks.Task<ServiceReference1.GetCircleKeyResponse> GetCircleKeyAsync(ServiceReference1.GetCircleKeyRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/DeleteCircleKey", ReplyAction="*")]
        ServiceReference1.DeleteCircleKeyResponse DeleteCircleKey(ServiceReference1.DeleteCircleKeyRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/DeleteCircleKey", ReplyAction="*")]
        System.Threading.Tasks.Task<ServiceReference1.DeleteCircleKeyResponse> DeleteCircleKeyAsync(ServiceReference1.DeleteCircleKeyRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/DeleteInvite", ReplyAction="*")]
        ServiceReference1.DeleteInviteResponse DeleteInvite(ServiceReference1.DeleteInviteRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/DeleteInvite", ReplyAction="*")]
        System.Threading.Tasks.Task<ServiceReference1.DeleteInviteResponse> DeleteInviteAsync(ServiceReference1.DeleteInviteRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetRAVStatus", ReplyAction="*")]
        ServiceReference1.GetRAVStatusResponse GetRAVStatus(ServiceReference1.GetRAVStatusRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetRAVStatus", ReplyAction="*")]
        System.Threading.Tasks.Task<ServiceReference1.GetRAVStatusResponse> GetRAVStatusAsync(ServiceReference1.GetRAVStatusRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/AbandonVerification", ReplyAction="*")]
        ServiceReference1.AbandonVerificationResponse AbandonVerification(ServiceReference1.AbandonVerificationRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/AbandonVerification", ReplyAction="*")]
        System.Threading.Tasks.Task<ServiceReference1.AbandonVerificationResponse> AbandonVerificationAsync(ServiceReference1.AbandonVerificationRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/OnlineStatus", ReplyAction="*")]
        ServiceReference1.OnlineStatusResponse OnlineStatus(ServiceReference1.OnlineStatusRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/OnlineStatus", ReplyAction="*")]
        System.Threading.Tasks.Task<ServiceReference1.OnlineStatusResponse> OnlineStatusAsync(ServiceReference1.OnlineStatusRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/StorePublicKey", ReplyAction="*")]
        ServiceReference1.StorePublicKeyResponse StorePublicKey(ServiceReference1.StorePublicKeyRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/StorePublicKey", ReplyAction="*")]
        System.Threading.Tasks.Task<ServiceReference1.StorePublicKeyResponse> StorePublicKeyAsync(ServiceReference1.StorePublicKeyRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetEncryptedMessages", ReplyAction="*")]
        ServiceReference1.GetEncryptedMessagesResponse GetEncryptedMessages(ServiceReference1.GetEncryptedMessagesRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetEncryptedMessages", ReplyAction="*")]
        System.Threading.Tasks.Task<ServiceReference1.GetEncryptedMessagesResponse> GetEncryptedMessagesAsync(ServiceReference1.GetEncryptedMessagesRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/SendEncryptedMessage", ReplyAction="*")]
        ServiceReference1.SendEncryptedMessageResponse SendEncryptedMessage(ServiceReference1.SendEncryptedMessageRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/SendEncryptedMessage", ReplyAction="*")]
        System.Threading.Tasks.Task<ServiceReference1.SendEncryptedMessageResponse> SendEncryptedMessageAsync(ServiceReference1.SendEncryptedMessageRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetServerTime", ReplyAction="*")]
        System.DateTime GetServerTime();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetServerTime", ReplyAction="*")]
        System.Threading.Tasks.Task<System.DateTime> GetServerTimeAsync();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/DoWebStuffWithCheck", ReplyAction="*")]
        ServiceReference1.DoWebStuffWithCheckResponse DoWebStuffWithCheck(ServiceReference1.DoWebStuffWithCheckRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/DoWebStuffWithCheck", ReplyAction="*")]
        System.Threading.Tasks.Task<ServiceReference1.DoWebStuffWithCheckResponse> DoWebStuffWithCheckAsync(ServiceReference1.DoWebStuffWithCheckRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/DoWebStuff", ReplyAction="*")]
        ServiceReference1.DoWebStuffResponse DoWebStuff(ServiceReference1.DoWebStuffRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/DoWebStuff", ReplyAction="*")]
        System.Threading.Tasks.Task<ServiceReference1.DoWebStuffResponse> DoWebStuffAsync(ServiceReference1.DoWebStuffRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/DownloadRequest", ReplyAction="*")]
        ServiceReference1.DownloadRequestResponse DownloadRequest(ServiceReference1.DownloadRequestRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/DownloadRequest", ReplyAction="*")]
        System.Threading.Tasks.Task<ServiceReference1.DownloadRequestResponse> DownloadRequestAsync(ServiceReference1.DownloadRequestRequest request);
    }
}
