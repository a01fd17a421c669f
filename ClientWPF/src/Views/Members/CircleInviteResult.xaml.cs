using System.Windows.Controls;

namespace ClientWPF.Views.Members
{
    /// <summary>
    /// Interaction logic for CircleInviteResult.xaml
    /// </summary>
    public partial class CircleInviteResult : UserControl
    {
        public CircleInviteResult()
        {
            InitializeComponent();
        }
    }
}
