using System.Windows.Controls;

namespace ClientWPF.Views.Files
{
    /// <summary>
    /// Interaction logic for FileLoading.xaml
    /// </summary>
    public partial class FileLoading : UserControl
    {
        public FileLoading()
        {
            InitializeComponent();
        }
    }
}
