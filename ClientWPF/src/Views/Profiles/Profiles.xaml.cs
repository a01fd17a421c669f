using System.Windows.Controls;

namespace ClientWPF.Views.Profiles
{
    /// <summary>
    /// Interaction logic for Profiles.xaml
    /// </summary>
    public partial class Profiles : UserControl
    {
        public Profiles()
        {
            InitializeComponent();
        }
    }
}
