/*
 * Title and text of a dialog message; Title defaults to "Information".
 */
namespace ClientWPF.Models
{
    public class MessageModel
    {
        public string Title { get; set; } = "Information";
        public string Message { get; set; }
    }
}
