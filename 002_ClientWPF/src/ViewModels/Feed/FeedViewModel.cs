using Prism.Mvvm;

namespace ClientWPF.ViewModels.Feed
{
    public class FeedViewModel : BindableBase
    {
    }
}
