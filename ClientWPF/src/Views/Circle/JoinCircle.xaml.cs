using System.Windows.Controls;

namespace ClientWPF.Views.Circle
{
    /// <summary>
    /// Interaction logic for JoinCircle.xaml
    /// </summary>
    public partial class JoinCircle : UserControl
    {
        public JoinCircle()
        {
            InitializeComponent();
        }
    }
}
