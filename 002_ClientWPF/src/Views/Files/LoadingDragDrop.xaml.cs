using System.Windows.Controls;

namespace ClientWPF.Views.Files
{
    /// <summary>
    /// Interaction logic for LoadingDragDrop.xaml
    /// </summary>
    public partial class LoadingDragDrop : UserControl
    {
        public LoadingDragDrop()
        {
            InitializeComponent();
        }
    }
}
