using Prism.Mvvm;

namespace ClientWPF.ViewModels.Message
{
    public class ChatViewModel : BindableBase
    {
    }
}
