using System.Windows.Controls;

namespace ClientWPF.Views.Files
{
    /// <summary>
    /// Interaction logic for FileComments.xaml
    /// </summary>
    public partial class FileComments : UserControl
    {
        public FileComments()
        {
            InitializeComponent();
        }
    }
}
