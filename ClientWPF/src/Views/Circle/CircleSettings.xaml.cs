using System.Windows.Controls;

namespace ClientWPF.Views.Circle
{
    /// <summary>
    /// Interaction logic for CircleSettings.xaml
    /// </summary>
    public partial class CircleSettings : UserControl
    {
        public CircleSettings()
        {
            InitializeComponent();
        }
    }
}
