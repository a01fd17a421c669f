using System.Windows.Controls;

namespace ClientWPF.Views.Message
{
    /// <summary>
    /// Interaction logic for Chat.xaml
    /// </summary>
    public partial class Chat : UserControl
    {
        public Chat()
        {
            InitializeComponent();
        }
    }
}
