using System.Windows.Controls;

namespace ClientWPF.Views.Members
{
    /// <summary>
    /// Interaction logic for CircleMemberDetails.xaml
    /// </summary>
    public partial class CircleMemberDetails : UserControl
    {
        public CircleMemberDetails()
        {
            InitializeComponent();
        }
    }
}
