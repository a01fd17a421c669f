using System.Windows.Controls;

namespace ClientWPF.Views.Topic
{
    /// <summary>
    /// Interaction logic for TopicList.xaml
    /// </summary>
    public partial class TopicList : UserControl
    {
        public TopicList()
        {
            InitializeComponent();
        }
    }
}
