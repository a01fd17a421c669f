/*
 * Table storage row for a customer communication, partitioned by lower-cased circle ID with
 * lower-cased message ID as row key; the parameterless constructor lets the table client build
 * rows.
 */
using Microsoft.WindowsAzure.Storage.Table;

namespace AzureCommsCommon
{
    public class CustomerCommunicationEntity : TableEntity
    {
        public CustomerCommunicationEntity(string circleID, string messageID) :
            base(circleID.ToLower(), messageID.ToLower())
        {
        }
        public CustomerCommunicationEntity()
        {
        }

        public int MessageType { get; set; }

        public string CustomerID { get; set; }

        public string Message { get; set; }

        public string Log { get; set; }
    }
} // end namespace
