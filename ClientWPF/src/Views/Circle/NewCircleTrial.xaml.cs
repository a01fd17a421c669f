using System.Windows.Controls;

namespace ClientWPF.Views.Circle
{
    /// <summary>
    /// Interaction logic for NewCircleTrial.xaml
    /// </summary>
    public partial class NewCircleTrial : UserControl
    {
        public NewCircleTrial()
        {
            InitializeComponent();
        }
    }
}
