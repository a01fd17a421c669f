using PAClientShared;
using System.Linq;
using System.Security.Cryptography;
using ClientWPF.Models;

namespace ClientWPF.Base
{
    public static class BaseEncrypt
    {
        /// <summary>
        /// Encrypts with the key of the host's default channel; a host with no default channel has
        /// no such key, and a CryptographicException is thrown, as for any missing key.
        /// </summary>
        public static string EncryptUsingAES(PrivAppHost host, string strData)
        {
            PaUiTopicInfo defaultChannelInfo = host.GetChannelsList().FirstOrDefault((PaUiTopicInfo info) => info.TopicForJSInfo.IsDefaultChannel);
            if (defaultChannelInfo == null)
                throw new CryptographicException("No default channel in circle " + host.AppID);
            TopicModel defChannel = new TopicModel(defaultChannelInfo.TopicForJSInfo);
            return PrivAppEncryption.EncryptAESStringToBase64(host, defChannel.Topic.TopicID, strData);
        }

        /// <summary>
        /// Must use the same default-channel key as EncryptUsingAES so that links made on one
        /// client decrypt on another.
        /// </summary>
        public static string DeEncryptUsingAES(PrivAppHost host, string encryptedString)
        {
            PaUiTopicInfo defaultChannelInfo = host.GetChannelsList().FirstOrDefault((PaUiTopicInfo info) => info.TopicForJSInfo.IsDefaultChannel);
            if (defaultChannelInfo == null)
                throw new CryptographicException("No default channel in circle " + host.AppID);
            TopicModel defChannel = new TopicModel(defaultChannelInfo.TopicForJSInfo);
            return PrivAppEncryption.DecryptWithAES(host, defChannel.Topic.TopicID, encryptedString);
        }

    }
}
