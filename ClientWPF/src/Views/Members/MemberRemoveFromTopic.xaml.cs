using System.Windows.Controls;

namespace ClientWPF.Views.Members
{
    /// <summary>
    /// Interaction logic for MemberRemoveFromTopic.xaml
    /// </summary>
    public partial class MemberRemoveFromTopic : UserControl
    {
        public MemberRemoveFromTopic()
        {
            InitializeComponent();
        }
    }
}
