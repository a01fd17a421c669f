using System.Windows.Controls;

namespace ClientWPF.Views.Dashboard
{
    /// <summary>
    /// Interaction logic for CirclesDashboard.xaml
    /// </summary>
    public partial class CirclesDashboard : UserControl
    {
        public CirclesDashboard()
        {
            InitializeComponent();
        }
    }
}
