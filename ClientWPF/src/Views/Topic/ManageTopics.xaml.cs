using System.Windows.Controls;

namespace ClientWPF.Views.Topic
{
    /// <summary>
    /// Interaction logic for ManageTopics.xaml
    /// </summary>
    public partial class ManageTopics : UserControl
    {
        public ManageTopics()
        {
            InitializeComponent();
        }
    }
}
