using System.Windows.Controls;

namespace ClientWPF.Views.Message
{
    /// <summary>
    /// Interaction logic for AddNewParticipant.xaml
    /// </summary>
    public partial class AddNewParticipant : UserControl
    {
        public AddNewParticipant()
        {
            InitializeComponent();
        }
    }
}
