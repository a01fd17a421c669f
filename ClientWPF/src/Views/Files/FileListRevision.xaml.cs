using System.Windows.Controls;

namespace ClientWPF.Views.Files
{
    /// <summary>
    /// Interaction logic for FileListRevision.xaml
    /// </summary>
    public partial class FileListRevision : UserControl
    {
        public FileListRevision()
        {
            InitializeComponent();
        }
    }
}
