using Prism.Mvvm;

namespace ClientWPF.Models
{
    /// <summary>
    /// Base of the bindable models: change notification through RaisePropertyChanged.
    /// </summary>
    public class BaseModel : BindableBase
    {
    }
}
