// svcutil-style document/literal wrapped message contracts of CircleSupportSoap (namespace http://tempuri.org/).
using System;
using System.Runtime.Serialization;
using System.ServiceModel;

namespace ServiceReference1
{
    /// <summary>
    /// With IsWrapped=false the contract adds no element of its own, so the body member named
    /// HelloWorld becomes the root of the SOAP body in namespace Tns.Ns. That element name is what
    /// selects the operation on the wire. Every request and response below follows this same shape.
    /// </summary>
    [MessageContract(IsWrapped=false)] public class HelloWorldRequest { [MessageBodyMember(Name="HelloWorld", Namespace=Tns.Ns, Order=0)] public HelloWorldRequestBody Body; }
    /// <summary>
    /// An empty data contract, so the request body is an empty HelloWorld element with no children.
    /// </summary>
    [DataContract(Namespace=Tns.Ns)] public class HelloWorldRequestBody { }
    /// <summary>
    /// The response root is HelloWorldResponse, the operation name with Response appended; each
    /// response contract pairs with its request in the same way.
    /// </summary>
    [MessageContract(IsWrapped=false)] public class HelloWorldResponse { [MessageBodyMember(Name="HelloWorldResponse", Namespace=Tns.Ns, Order=0)] public HelloWorldResponseBody Body; }
    /// <summary>
    /// The result field's name is the element name read from the response, so renaming it breaks
    /// deserialization; a missing element leaves it null.
    /// </summary>
    [DataContract(Namespace=Tns.Ns)] public class HelloWorldResponseBody { [DataMember(Order=0)] public string HelloWorldResult; }
    [MessageContract(IsWrapped=false)] public class CreateCircleWithIDRequest { [MessageBodyMember(Name="CreateCircleWithID", Namespace=Tns.Ns, Order=0)] public CreateCircleWithIDRequestBody Body; }
    /// <summary>
    /// DataMember names default to the field names, so these exact spellings and casings are the
    /// element names on the wire. Order 0 to 5 fixes the sequence in which the six strings are
    /// written and expected. A null field is still written, as an element marked nil, because
    /// EmitDefaultValue defaults to true.
    /// </summary>
    [DataContract(Namespace=Tns.Ns)] public class CreateCircleWithIDRequestBody { [DataMember(Order=0)] public string ownerUserID; [DataMember(Order=1)] public string circleID; [DataMember(Order=2)] public string ownerPublicKey; [DataMember(Order=3)] public string circlePublicKey; [DataMember(Order=4)] public string customerID; [DataMember(Order=5)] public string customerAuthToken; }
    [MessageContract(IsWrapped=false)] public class CreateCircleWithIDResponse { [MessageBodyMember(Name="CreateCircleWithIDResponse", Namespace=Tns.Ns, Order=0)] public CreateCircleWithIDResponseBody Body; }
    [DataContract(Namespace=Tns.Ns)] public class CreateCircleWithIDResponseBody { [DataMember(Order=0)] public string CreateCircleWithIDResult; }
    [MessageContract(IsWrapped=false)] public class CreateCircleRequest { [MessageBodyMember(Name="CreateCircle", Namespace=Tns.Ns, Order=0)] public CreateCircleRequestBody Body; }
    /// <summary>
    /// Has the same fields as CreateCircleWithID except circleID, with the remaining members
    /// shifted up one place in the order.
    /// </summary>
    [DataContract(Namespace=Tns.Ns)] public class CreateCircleRequestBody { [DataMember(Order=0)] public string ownerUserID; [DataMember(Order=1)] public string ownerPublicKey; [DataMember(Order=2)] public string circlePublicKey; [DataMember(Order=3)] public string customerID; [DataMember(Order=4)] public string customerAuthToken; }
    [MessageContract(IsWrapped=false)] public class CreateCircleResponse { [MessageBodyMember(Name="CreateCircleResponse", Namespace=Tns.Ns, Order=0)] public CreateCircleResponseBody Body; }
    /// <summary>
    /// Has the same single-string result shape as CreateCircleWithID; only the element names
    /// CreateCircleResponse and CreateCircleResult differ.
    /// </summary>
    [DataContract(Namespace=Tns.Ns)] public class CreateCircleResponseBody { [DataMember(Order=0)] public string CreateCircleResult; }
    [MessageContract(IsWrapped=false)] public class CircleExistsRequest { [MessageBodyMember(Name="CircleExists", Namespace=Tns.Ns, Order=0)] public CircleExistsRequestBody Body; }
    [DataContract(Namespace=Tns.Ns)] public class CircleExistsRequestBody { [DataMember(Order=0)] public string circleID; [DataMember(Order=1)] public string customerID; }
    [MessageContract(IsWrapped=false)] public class CircleExistsResponse { [MessageBodyMember(Name="CircleExistsResponse", Namespace=Tns.Ns, Order=0)] public CircleExistsResponseBody Body; }
    /// <summary>
    /// A bool result reads as false when the element is absent, so false cannot be told apart from
    /// a missing value.
    /// </summary>
    [DataContract(Namespace=Tns.Ns)] public class CircleExistsResponseBody { [DataMember(Order=0)] public bool CircleExistsResult; }
    [MessageContract(IsWrapped=false)] public class JoinCircleByNameRequest { [MessageBodyMember(Name="JoinCircleByName", Namespace=Tns.Ns, Order=0)] public JoinCircleByNameRequestBody Body; }
    /// <summary>
    /// The b prefixes are part of the element names bReadAccess and bWriteAccess; both are written
    /// as xs:boolean values.
    /// </summary>
    [DataContract(Namespace=Tns.Ns)] public class JoinCircleByNameRequestBody { [DataMember(Order=0)] public string circleContainerName; [DataMember(Order=1)] public string userID; [DataMember(Order=2)] public bool bReadAccess; [DataMember(Order=3)] public bool bWriteAccess; }
    [MessageContract(IsWrapped=false)] public class JoinCircleByNameResponse { [MessageBodyMember(Name="JoinCircleByNameResponse", Namespace=Tns.Ns, Order=0)] public JoinCircleByNameResponseBody Body; }
    [DataContract(Namespace=Tns.Ns)] public class JoinCircleByNameResponseBody { [DataMember(Order=0)] public string JoinCircleByNameResult; }
    [MessageContract(IsWrapped=false)] public class JoinCircleRequest { [MessageBodyMember(Name="JoinCircle", Namespace=Tns.Ns, Order=0)] public JoinCircleRequestBody Body; }
    /// <summary>
    /// Unlike JoinCircleByName, this names the circle by circleID and adds customerID as a fifth
    /// element.
    /// </summary>
    [DataContract(Namespace=Tns.Ns)] public class JoinCircleRequestBody { [DataMember(Order=0)] public string circleID; [DataMember(Order=1)] public string userID; [DataMember(Order=2)] public bool bReadAccess; [DataMember(Order=3)] public bool bWriteAccess; [DataMember(Order=4)] public string customerID; }
    [MessageContract(IsWrapped=false)] public class JoinCircleResponse { [MessageBodyMember(Name="JoinCircleResponse", Namespace=Tns.Ns, Order=0)] public JoinCircleResponseBody Body; }
    [DataContract(Namespace=Tns.Ns)] public class JoinCircleResponseBody { [DataMember(Order=0)] public string JoinCircleResult; }
    [MessageContract(IsWrapped=false)] public class GetPublicKeyRequest { [MessageBodyMember(Name="GetPublicKey", Namespace=Tns.Ns, Order=0)] public GetPublicKeyRequestBody Body; }
    /// <summary>
    /// GetPublicKey is keyed by a plain id element, not by inviteID like the invite calls that
    /// follow.
    /// </summary>
    [DataContract(Namespace=Tns.Ns)] public class GetPublicKeyRequestBody { [DataMember(Order=0)] public string id; }
    [MessageContract(IsWrapped=false)] public class GetPublicKeyResponse { [MessageBodyMember(Name="GetPublicKeyResponse", Namespace=Tns.Ns, Order=0)] public GetPublicKeyResponseBody Body; }
    [DataContract(Namespace=Tns.Ns)] public class GetPublicKeyResponseBody { [DataMember(Order=0)] public string GetPublicKeyResult; }
    /// <summary>
    /// GetInviteDetails, GetInviteEvents, GetCirclePublicKey and GetCircleKey all take just
    /// inviteID and return one string; only the wrapper element names tell them apart.
    /// </summary>
    [MessageContract(IsWrapped=false)] public class GetInviteDetailsRequest { [MessageBodyMember(Name="GetInviteDetails", Namespace=Tns.Ns, Order=0)] public GetInviteDetailsRequestBody Body; }
    [DataContract(Namespace=Tns.Ns)] public class GetInviteDetailsRequestBody { [DataMember(Order=0)] public string inviteID; }
    [MessageContract(IsWrapped=false)] public class GetInviteDetailsResponse { [MessageBodyMember(Name="GetInviteDetailsResponse", Namespace=Tns.Ns, Order=0)] public GetInviteDetailsResponseBody Body; }
    [DataContract(Namespace=Tns.Ns)] public class GetInviteDetailsResponseBody { [DataMember(Order=0)] public string GetInviteDetailsResult; }
    [MessageContract(IsWrapped=false)] public class GetInviteEventsRequest { [MessageBodyMember(Name="GetInviteEvents", Namespace=Tns.Ns, Order=0)] public GetInviteEventsRequestBody Body; }
    [DataContract(Namespace=Tns.Ns)] public class GetInviteEventsRequestBody { [DataMember(Order=0)] public string inviteID; }
    [MessageContract(IsWrapped=false)] public class GetInviteEventsResponse { [MessageBodyMember(Name="GetInviteEventsResponse", Namespace=Tns.Ns, Order=0)] public GetInviteEventsResponseBody Body; }
    [DataContract(Namespace=Tns.Ns)] public class GetInviteEventsResponseBody { [DataMember(Order=0)] public string GetInviteEventsResult; }
    [MessageContract(IsWrapped=false)] public class GetCirclePublicKeyRequest { [MessageBodyMember(Name="GetCirclePublicKey", Namespace=Tns.Ns, Order=0)] public GetCirclePublicKeyRequestBody Body; }
    [DataContract(Namespace=Tns.Ns)] public class GetCirclePublicKeyRequestBody { [DataMember(Order=0)] public string inviteID; }
    [MessageContract(IsWrapped=false)] public class GetCirclePublicKeyResponse { [MessageBodyMember(Name="GetCirclePublicKeyResponse", Namespace=Tns.Ns, Order=0)] public GetCirclePublicKeyResponseBody Body; }
    [DataContract(Namespace=Tns.Ns)] public class GetCirclePublicKeyResponseBody { [DataMember(Order=0)] public string GetCirclePublicKeyResult; }
    [MessageContract(IsWrapped=false)] public class RequestVerificationRequest { [MessageBodyMember(Name="RequestVerification", Namespace=Tns.Ns, Order=0)] public RequestVerificationRequestBody Body; }
    /// <summary>
    /// Four strings in a fixed order: inviteID, authCode, deviceProfileID, inviteePublicKey.
    /// Changing the Order values reorders the elements on the wire even if the field declarations
    /// stay where they are.
    /// </summary>
    [DataContract(Namespace=Tns.Ns)] public class RequestVerificationRequestBody { [DataMember(Order=0)] public string inviteID; [DataMember(Order=1)] public string authCode; [DataMember(Order=2)] public string deviceProfileID; [DataMember(Order=3)] public string inviteePublicKey; }
    [MessageContract(IsWrapped=false)] public class RequestVerificationResponse { [MessageBodyMember(Name="RequestVerificationResponse", Namespace=Tns.Ns, Order=0)] public RequestVerificationResponseBody Body; }
    [DataContract(Namespace=Tns.Ns)] public class RequestVerificationResponseBody { [DataMember(Order=0)] public string RequestVerificationResult; }
    [MessageContract(IsWrapped=false)] public class RequestVerification2Request { [MessageBodyMember(Name="RequestVerification2", Namespace=Tns.Ns, Order=0)] public RequestVerification2RequestBody Body; }
    /// <summary>
    /// Matches RequestVerificationRequestBody field for field; the two operations differ only in
    /// their wrapper element names, so both body types must keep matching field names and orders.
    /// </summary>
    [DataContract(Namespace=Tns.Ns)] public class RequestVerification2RequestBody { [DataMember(Order=0)] public string inviteID; [DataMember(Order=1)] public string authCode; [DataMember(Order=2)] public string deviceProfileID; [DataMember(Order=3)] public string inviteePublicKey; }
    [MessageContract(IsWrapped=false)] public class RequestVerification2Response { [MessageBodyMember(Name="RequestVerification2Response", Namespace=Tns.Ns, Order=0)] public RequestVerification2ResponseBody Body; }
    [DataContract(Namespace=Tns.Ns)] public class RequestVerification2ResponseBody { [DataMember(Order=0)] public string RequestVerification2Result; }
    [MessageContract(IsWrapped=false)] public class PullAuthVerificationRequestRequest { [MessageBodyMember(Name="PullAuthVerificationRequest", Namespace=Tns.Ns, Order=0)] public PullAuthVerificationRequestRequestBody Body; }
    /// <summary>
    /// Takes a single authQueueName string, and the response is again one string.
    /// </summary>
    [DataContract(Namespace=Tns.Ns)] public class PullAuthVerificationRequestRequestBody { [DataMember(Order=0)] public string authQueueName; }
    [MessageContract(IsWrapped=false)] public class PullAuthVerificationRequestResponse { [MessageBodyMember(Name="PullAuthVerificationRequestResponse", Namespace=Tns.Ns, Order=0)] public PullAuthVerificationRequestResponseBody Body; }
    [DataContract(Namespace=Tns.Ns)] public class PullAuthVerificationRequestResponseBody { [DataMember(Order=0)] public string PullAuthVerificationRequestResult; }
    [MessageContract(IsWrapped=false)] public class PullAuthVerificationRequest2Request { [MessageBodyMember(Name="PullAuthVerificationRequest2", Namespace=Tns.Ns, Order=0)] public PullAuthVerificationRequest2RequestBody Body; }
    /// <summary>
    /// Adds pullerDeviceProfileId after authQueueName; its lower-case d differs from
    /// deviceProfileID elsewhere, and the wire name follows it exactly.
    /// </summary>
    [DataContract(Namespace=Tns.Ns)] public class PullAuthVerificationRequest2RequestBody { [DataMember(Order=0)] public string authQueueName; [DataMember(Order=1)] public string pullerDeviceProfileId; }
    [MessageContract(IsWrapped=false)] public class PullAuthVerificationRequest2Response { [MessageBodyMember(Name="PullAuthVerificationRequest2Response", Namespace=Tns.Ns, Order=0)] public PullAuthVerificationRequest2ResponseBody Body; }
    [DataContract(Namespace=Tns.Ns)] public class PullAuthVerificationRequest2ResponseBody { [DataMember(Order=0)] public string PullAuthVerificationRequest2Result; }
    [MessageContract(IsWrapped=false)] public class GetCircleKeyRequest { [MessageBodyMember(Name="GetCircleKey", Namespace=Tns.Ns, Order=0)] public GetCircleKeyRequestBody Body; }
    [DataContract(Namespace=Tns.Ns)] public class GetCircleKeyRequestBody { [DataMember(Order=0)] public string inviteID; }
    [MessageContract(IsWrapped=false)] public class GetCircleKeyResponse { [MessageBodyMember(Name="GetCircleKeyResponse", Namespace=Tns.Ns, Order=0)] public GetCircleKeyResponseBody Body; }
    [DataContract(Namespace=Tns.Ns)] public class GetCircleKeyResponseBody { [DataMember(Order=0)] public string GetCircleKeyResult; }
    [MessageContract(IsWrapped=false)] public class DeleteCircleKeyRequest { [MessageBodyMember(Name="DeleteCircleKey", Namespace=Tns.Ns, Order=0)] public DeleteCircleKeyRequestBody Body; }
    [DataContract(Namespace=Tns.Ns)] public class DeleteCircleKeyRequestBody { [DataMember(Order=0)] public string inviteID; }
    [MessageContract(IsWrapped=false)] public class DeleteCircleKeyResponse { [MessageBodyMember(Name="DeleteCircleKeyResponse", Namespace=Tns.Ns, Order=0)] public DeleteCircleKeyResponseBody Body; }
    /// <summary>
    /// An empty response body: the operation returns an empty DeleteCircleKeyResponse element and
    /// no data. DeleteInvite and AbandonVerification have the same form.
    /// </summary>
    [DataContract(Namespace=Tns.Ns)] public class DeleteCircleKeyResponseBody { }
    [MessageContract(IsWrapped=false)] public class DeleteInviteRequest { [MessageBodyMember(Name="DeleteInvite", Namespace=Tns.Ns, Order=0)] public DeleteInviteRequestBody Body; }
    [DataContract(Namespace=Tns.Ns)] public class DeleteInviteRequestBody { [DataMember(Order=0)] public string inviteID; }
    [MessageContract(IsWrapped=false)] public class DeleteInviteResponse { [MessageBodyMember(Name="DeleteInviteResponse", Namespace=Tns.Ns, Order=0)] public DeleteInviteResponseBody Body; }
    [DataContract(Namespace=Tns.Ns)] public class DeleteInviteResponseBody { }
    [MessageContract(IsWrapped=false)] public class GetRAVStatusRequest { [MessageBodyMember(Name="GetRAVStatus", Namespace=Tns.Ns, Order=0)] public GetRAVStatusRequestBody Body; }
    [DataContract(Namespace=Tns.Ns)] public class GetRAVStatusRequestBody { [DataMember(Order=0)] public string ravID; }
    [MessageContract(IsWrapped=false)] public class GetRAVStatusResponse { [MessageBodyMember(Name="GetRAVStatusResponse", Namespace=Tns.Ns, Order=0)] public GetRAVStatusResponseBody Body; }
    [DataContract(Namespace=Tns.Ns)] public class GetRAVStatusResponseBody { [DataMember(Order=0)] public string GetRAVStatusResult; }
    [MessageContract(IsWrapped=false)] public class AbandonVerificationRequest { [MessageBodyMember(Name="AbandonVerification", Namespace=Tns.Ns, Order=0)] public AbandonVerificationRequestBody Body; }
    /// <summary>
    /// The only request with a lockToken, sent as the second element after inviteID; its response
    /// carries nothing back.
    /// </summary>
    [DataContract(Namespace=Tns.Ns)] public class AbandonVerificationRequestBody { [DataMember(Order=0)] public string inviteID; [DataMember(Order=1)] public string lockToken; }
    [MessageContract(IsWrapped=false)] public class AbandonVerificationResponse { [MessageBodyMember(Name="AbandonVerificationResponse", Namespace=Tns.Ns, Order=0)] public AbandonVerificationResponseBody Body; }
    [DataContract(Namespace=Tns.Ns)] public class AbandonVerificationResponseBody { }
    [MessageContract(IsWrapped=false)] public class OnlineStatusRequest { [MessageBodyMember(Name="OnlineStatus", Namespace=Tns.Ns, Order=0)] public OnlineStatusRequestBody Body; }
    /// <summary>
    /// Takes the same two elements as CircleExistsRequestBody, circleID then customerID, but the
    /// response holds a PeerStatus array instead of a bool.
    /// </summary>
    [DataContract(Namespace=Tns.Ns)] public class OnlineStatusRequestBody { [DataMember(Order=0)] public string circleID; [DataMember(Order=1)] public string customerID; }
    [MessageContract(IsWrapped=false)] public class OnlineStatusResponse { [MessageBodyMember(Name="OnlineStatusResponse", Namespace=Tns.Ns, Order=0)] public OnlineStatusResponseBody Body; }
    /// <summary>
    /// The array is written as an OnlineStatusResult element holding one PeerStatus element per
    /// entry; an empty array gives an empty element and a null one a nil element.
    /// </summary>
    [DataContract(Namespace=Tns.Ns)] public class OnlineStatusResponseBody { [DataMember(Order=0)] public PeerStatus[] OnlineStatusResult; }
    [MessageContract(IsWrapped=false)] public class StorePublicKeyRequest { [MessageBodyMember(Name="StorePublicKey", Namespace=Tns.Ns, Order=0)] public StorePublicKeyRequestBody Body; }
    [DataContract(Namespace=Tns.Ns)] public class StorePublicKeyRequestBody { [DataMember(Order=0)] public string deviceID; [DataMember(Order=1)] public string publicKey; }
    [MessageContract(IsWrapped=false)] public class StorePublicKeyResponse { [MessageBodyMember(Name="StorePublicKeyResponse", Namespace=Tns.Ns, Order=0)] public StorePublicKeyResponseBody Body; }
    [DataContract(Namespace=Tns.Ns)] public class StorePublicKeyResponseBody { [DataMember(Order=0)] public string StorePublicKeyResult; }
    [MessageContract(IsWrapped=false)] public class GetEncryptedMessagesRequest { [MessageBodyMember(Name="GetEncryptedMessages", Namespace=Tns.Ns, Order=0)] public GetEncryptedMessagesRequestBody Body; }
    /// <summary>
    /// sinceMsgID is an int, so a missing element reads as 0; the result comes back as a single
    /// string.
    /// </summary>
    [DataContract(Namespace=Tns.Ns)] public class GetEncryptedMessagesRequestBody { [DataMember(Order=0)] public string deviceID; [DataMember(Order=1)] public int sinceMsgID; }
    [MessageContract(IsWrapped=false)] public class GetEncryptedMessagesResponse { [MessageBodyMember(Name="GetEncryptedMessagesResponse", Namespace=Tns.Ns, Order=0)] public GetEncryptedMessagesResponseBody Body; }
    /// <summary>
    /// Returned as one string element; the contract places no structure on its content.
    /// </summary>
    [DataContract(Namespace=Tns.Ns)] public class GetEncryptedMessagesResponseBody { [DataMember(Order=0)] public string GetEncryptedMessagesResult; }
    [MessageContract(IsWrapped=false)] public class SendEncryptedMessageRequest { [MessageBodyMember(Name="SendEncryptedMessage", Namespace=Tns.Ns, Order=0)] public SendEncryptedMessageRequestBody Body; }
    /// <summary>
    /// jsonMsgToSend is carried as one string element, so its JSON text travels as escaped XML
    /// content rather than as nested elements.
    /// </summary>
    [DataContract(Namespace=Tns.Ns)] public class SendEncryptedMessageRequestBody { [DataMember(Order=0)] public string deviceID; [DataMember(Order=1)] public string jsonMsgToSend; }
    [MessageContract(IsWrapped=false)] public class SendEncryptedMessageResponse { [MessageBodyMember(Name="SendEncryptedMessageResponse", Namespace=Tns.Ns, Order=0)] public SendEncryptedMessageResponseBody Body; }
    [DataContract(Namespace=Tns.Ns)] public class SendEncryptedMessageResponseBody { [DataMember(Order=0)] public string SendEncryptedMessageResult; }
    [MessageContract(IsWrapped=false)] public class DoWebStuffWithCheckRequest { [MessageBodyMember(Name="DoWebStuffWithCheck", Namespace=Tns.Ns, Order=0)] public DoWebStuffWithCheckRequestBody Body; }
    /// <summary>
    /// signed is a byte array, which DataContractSerializer writes as base64 text inside the signed
    /// element; a null array is written as nil.
    /// </summary>
    [DataContract(Namespace=Tns.Ns)] public class DoWebStuffWithCheckRequestBody { [DataMember(Order=0)] public string circleid; [DataMember(Order=1)] public string data; [DataMember(Order=2)] public byte[] signed; }
    [MessageContract(IsWrapped=false)] public class DoWebStuffWithCheckResponse { [MessageBodyMember(Name="DoWebStuffWithCheckResponse", Namespace=Tns.Ns, Order=0)] public DoWebStuffWithCheckResponseBody Body; }
    /// <summary>
    /// Each response body holds exactly one member at Order 0, so any added member needs a higher
    /// Order to keep the existing element first.
    /// </summary>
    [DataContract(Namespace=Tns.Ns)] public class DoWebStuffWithCheckResponseBody { [DataMember(Order=0)] public string DoWebStuffWithCheckResult; }
    [MessageContract(IsWrapped=false)] public class DoWebStuffRequest { [MessageBodyMember(Name="DoWebStuff", Namespace=Tns.Ns, Order=0)] public DoWebStuffRequestBody Body; }
    /// <summary>
    /// Has the same circleid and data elements as DoWebStuffWithCheck, in the same order, without
    /// signed; circleid is all lower case, unlike circleID in the other contracts.
    /// </summary>
    [DataContract(Namespace=Tns.Ns)] public class DoWebStuffRequestBody { [DataMember(Order=0)] public string circleid; [DataMember(Order=1)] public string data; }
    [MessageContract(IsWrapped=false)] public class DoWebStuffResponse { [MessageBodyMember(Name="DoWebStuffResponse", Namespace=Tns.Ns, Order=0)] public DoWebStuffResponseBody Body; }
    [DataContract(Namespace=Tns.Ns)] public class DoWebStuffResponseBody { [DataMember(Order=0)] public string DoWebStuffResult; }
    [MessageContract(IsWrapped=false)] public class DownloadRequestRequest { [MessageBodyMember(Name="DownloadRequest", Namespace=Tns.Ns, Order=0)] public DownloadRequestRequestBody Body; }
    /// <summary>
    /// Three strings, in the order name, email, phone.
    /// </summary>
    [DataContract(Namespace=Tns.Ns)] public class DownloadRequestRequestBody { [DataMember(Order=0)] public string name; [DataMember(Order=1)] public string email; [DataMember(Order=2)] public string phone; }
    [MessageContract(IsWrapped=false)] public class DownloadRequestResponse { [MessageBodyMember(Name="DownloadRequestResponse", Namespace=Tns.Ns, Order=0)] public DownloadRequestResponseBody Body; }
    [DataContract(Namespace=Tns.Ns)] public class DownloadRequestResponseBody { [DataMember(Order=0)] public string DownloadRequestResult; }
    /// <summary>
    /// The item type of OnlineStatusResult, in the same namespace. LastAccess is written as an
    /// xs:dateTime, so its DateTimeKind decides whether a time zone offset appears.
    /// </summary>
    [DataContract(Namespace=Tns.Ns)] public class PeerStatus { [DataMember(Order=0)] public string PeerID; [DataMember(Order=1)] public DateTime LastAccess; }
    /// <summary>
    /// This is a const because attribute arguments must be compile-time constants. Every contract
    /// reads it, so changing this one value moves all elements to another namespace and they no
    /// longer match the service's messages.
    /// </summary>
    static class Tns { public const string Ns = "http://tempuri.org/"; }
}
