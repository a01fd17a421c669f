using System.Windows.Controls;

namespace ClientWPF.Views.Members
{
    /// <summary>
    /// Interaction logic for MemberDetails.xaml
    /// </summary>
    public partial class MemberDetails : UserControl
    {
        public MemberDetails()
        {
            InitializeComponent();
        }
    }
}
