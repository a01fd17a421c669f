using System.Windows.Controls;

namespace ClientWPF.Views.Message
{
    /// <summary>
    /// Interaction logic for EditChat.xaml
    /// </summary>
    public partial class EditChat : UserControl
    {
        public EditChat()
        {
            InitializeComponent();
        }
    }
}
