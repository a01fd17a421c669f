using System.Windows.Controls;

namespace ClientWPF.Views.Topic
{
    /// <summary>
    /// Interaction logic for EditTopic.xaml
    /// </summary>
    public partial class EditTopic : UserControl
    {
        public EditTopic()
        {
            InitializeComponent();
        }
    }
}
