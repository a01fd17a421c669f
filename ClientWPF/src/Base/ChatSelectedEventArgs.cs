/*
 * Chat-selection event arguments that add nothing beyond the inherited AppId.
 */
namespace ClientWPF.Base
{
    public class ChatSelectedEventArgs:BaseEventArgs
    {
    }
}
