using System.Windows.Controls;

namespace ClientWPF.Views.Files
{
    /// <summary>
    /// Interaction logic for FileProperties.xaml
    /// </summary>
    public partial class FileProperties : UserControl
    {
        public FileProperties()
        {
            InitializeComponent();
        }
    }
}
