using PAClientShared;
using System.Linq;
using ClientWPF.Models;

namespace ClientWPF.Base
{
    public static class BaseEncrypt
    {
        /// <summary>
        /// Encrypts with the key of the host's default channel; FirstOrDefault yields null when the
        /// host has no default channel.
        /// </summary>
        public static string EncryptUsingAES(PrivAppHost host, string strData)
        {
            PaUiTopicInfo pTopicForJsInfo = host.GetChannelsList().FirstOrDefault((PaUiTopicInfo info) => info.TopicForJSInfo.IsDefaultChannel);
            TopicModel defChannel = new TopicModel(pTopicForJsInfo.TopicForJSInfo);
            return PrivAppEncryption.EncryptAESStringToBase64(host, defChannel.Topic.TopicID, strData);
        }

        /// <summary>
        /// Must use the same default-channel key as EncryptUsingAES so that links made on one
        /// client decrypt on another.
        /// </summary>
        public static string DeEncryptUsingAES(PrivAppHost host, string encryptedString)
        {
            PaUiTopicInfo pTopicForJsInfo = host.GetChannelsList().FirstOrDefault((PaUiTopicInfo info) => info.TopicForJSInfo.IsDefaultChannel);
            TopicModel defChannel = new TopicModel(pTopicForJsInfo.TopicForJSInfo);
            return PrivAppEncryption.DecryptWithAES(host, defChannel.Topic.TopicID, encryptedString);
        }

    }
}
