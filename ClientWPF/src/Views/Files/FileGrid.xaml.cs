using System.Windows.Controls;

namespace ClientWPF.Views.Files
{
    /// <summary>
    /// The file list as a grid (FileListManager).
    /// </summary>
    public partial class FileGrid : UserControl
    {
        public FileGrid()
        {
            InitializeComponent();
        }
    }
}
