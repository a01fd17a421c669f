using System.Windows.Controls;

namespace ClientWPF.Views.Circle
{
    /// <summary>
    /// Interaction logic for NewCircle.xaml
    /// </summary>
    public partial class NewCircle : UserControl
    {
        public NewCircle()
        {
            InitializeComponent();
        }
    }
}
