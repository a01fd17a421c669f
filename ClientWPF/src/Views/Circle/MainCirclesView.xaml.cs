using System.Windows.Controls;

namespace ClientWPF.Views.Circle
{
    /// <summary>
    /// Interaction logic for MainCirclesView.xaml
    /// </summary>
    public partial class MainCirclesView : UserControl
    {
        public MainCirclesView()
        {
            InitializeComponent();
        }
    }
}
