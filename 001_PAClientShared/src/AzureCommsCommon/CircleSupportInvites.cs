namespace PAClientShared
{
    public partial interface IPAWebService
    {
        string PullAuthVerificationRequest2(string authQueueName, string pullerDeviceProfileId);
        string GetRAVStatus(string ravID);
        void DeleteCircleKey(string inviteID);
    }
}

namespace AzureCommsStandard
{
    public partial class CircleSupportWS
    {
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
