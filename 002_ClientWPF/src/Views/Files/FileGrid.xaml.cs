using Prism.Navigation;
using System.Windows.Controls;

namespace ClientWPF.Views.Files
{
    /// <summary>
    /// The file list as a grid (FileListManager); leaving it ends its view model's subscriptions.
    /// </summary>
    public partial class FileGrid : UserControl, IDestructible
    {
        public FileGrid()
        {
            InitializeComponent();
        }

        public void Destroy()
        {
            (Manager.DataContext as IDestructible)?.Destroy();
        }
    }
}
