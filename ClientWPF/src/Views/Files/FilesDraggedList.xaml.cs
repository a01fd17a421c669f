using System.Windows.Controls;

namespace ClientWPF.Views.Files
{
    /// <summary>
    /// Interaction logic for FilesDraggedList.xaml
    /// </summary>
    public partial class FilesDraggedList : UserControl
    {
        public FilesDraggedList()
        {
            InitializeComponent();
        }
    }
}
