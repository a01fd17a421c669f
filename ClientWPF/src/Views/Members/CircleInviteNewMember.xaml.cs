using System.Windows.Controls;

namespace ClientWPF.Views.Members
{
    /// <summary>
    /// Interaction logic for CircleInviteNewMember.xaml
    /// </summary>
    public partial class CircleInviteNewMember : UserControl
    {
        public CircleInviteNewMember()
        {
            InitializeComponent();
        }
    }
}
