using PAClientShared;
using ServiceReference1;
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.ServiceModel;

namespace AzureCommsStandard
{
    public static class WebServiceForPlatform
    {
        public static IPAWebService GetCircleSupportWS()
        {
            return new CircleSupportWS();
        }
    }

    /// <summary>
    /// The circle support service over its SOAP client (SOAP 1.1 over HTTPS). Set the address before the first call.
    /// Every caller shares one client, and so its connections, per address and timeout.
    /// </summary>
    public class CircleSupportWS : IPAWebService
    {
        static readonly ConcurrentDictionary<string, CircleSupportSoapClient> s_clients = new ConcurrentDictionary<string, CircleSupportSoapClient>();
        CircleSupportSoapClient m_client;
        string m_uri;

        static CircleSupportSoapClient Shared(string uri, int milliseconds)
        {
            return s_clients.GetOrAdd(uri + " " + milliseconds, k => new CircleSupportSoapClient(CircleSupportSoapClient.EndpointConfiguration.CircleSupportSoap, uri));
        }

        public void SetURI(string uri)
        {
            m_uri = uri;
            m_client = Shared(uri, 0);
        }

        public void SetWsTimeout(int milliseconds)
        {
            m_client = Shared(m_uri, milliseconds);
            m_client.Endpoint.Binding.SendTimeout = m_client.Endpoint.Binding.ReceiveTimeout = TimeSpan.FromMilliseconds(milliseconds);
        }

        public bool CircleExists(string circleID, string customerID)
        {
            return m_client.CircleExists(circleID, customerID);
        }

        public string DoWebStuff(string circleID, string jsonData)
        {
            return m_client.DoWebStuff(circleID, jsonData);
        }

        public PeerStatusInfo[] OnlineStatus(string circleID, string customerID)
        {
            return m_client.OnlineStatus(circleID, customerID)?.Select(p => new PeerStatusInfo { PeerID = p.PeerID, LastAccess = p.LastAccess }).ToArray();
        }

        public string CreateCircle(string ownerUserID, string ownerPublicKey, string circlePublicKey, string customerID, string customerAuthToken)
        {
            return m_client.CreateCircle(ownerUserID, ownerPublicKey, circlePublicKey, customerID, customerAuthToken);
        }

        public string CreateCircleWithID(string ownerUserID, string circleID, string ownerPublicKey, string circlePublicKey, string customerID, string customerAuthToken)
        {
            return m_client.CreateCircleWithID(ownerUserID, circleID, ownerPublicKey, circlePublicKey, customerID, customerAuthToken);
        }

        public string PullAuthVerificationRequest2(string authQueueName, string pullerDeviceProfileId)
        {
            return m_client.PullAuthVerificationRequest2(authQueueName, pullerDeviceProfileId);
        }

        public string GetRAVStatus(string ravID)
        {
            return m_client.GetRAVStatus(ravID);
        }

        public void DeleteCircleKey(string inviteID)
        {
            m_client.DeleteCircleKey(inviteID);
        }
    }
}
