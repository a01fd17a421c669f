using System.Windows.Controls;

namespace ClientWPF.Views.Files
{
    /// <summary>
    /// Interaction logic for FileDraggedEdit.xaml
    /// </summary>
    public partial class FileDraggedEdit : UserControl
    {
        public FileDraggedEdit()
        {
            InitializeComponent();
        }
    }
}
