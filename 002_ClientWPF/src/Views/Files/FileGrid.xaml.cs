using System.Windows.Controls;

namespace ClientWPF.Views.Files
{
    /// <summary>
    /// Interaction logic for FileGrid.xaml
    /// </summary>
    public partial class FileGrid : UserControl
    {
        public FileGrid()
        {
            InitializeComponent();
        }
    }
}
