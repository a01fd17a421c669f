using Prism.Mvvm;

namespace ClientWPF.ViewModels.Search
{
    public class SearchViewModel : BindableBase
    {
        public string SearchText { get; set; }
    }
}
