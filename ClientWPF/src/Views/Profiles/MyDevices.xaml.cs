using System.Windows.Controls;

namespace ClientWPF.Views.Profiles
{
    /// <summary>
    /// Interaction logic for MyDevices.xaml
    /// </summary>
    public partial class MyDevices : UserControl
    {
        public MyDevices()
        {
            InitializeComponent();
        }
    }
}
