using System.Windows.Controls;

namespace ClientWPF.Views.Circle
{
    /// <summary>
    /// Interaction logic for Launch.xaml
    /// </summary>
    public partial class Launch : UserControl
    {
        public Launch()
        {
            InitializeComponent();
        }
    }
}
