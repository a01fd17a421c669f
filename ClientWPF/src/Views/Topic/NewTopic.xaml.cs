/*
 * Moves keyboard focus to the topic name field once the control has loaded.
 */
using System.Windows.Controls;

namespace ClientWPF.Views.Topic
{
    /// <summary>
    /// Interaction logic for NewTopic.xaml
    /// </summary>
    public partial class NewTopic : UserControl
    {
        public NewTopic()
        {
            InitializeComponent();

            Loaded += delegate
            {
                TopicName.Focus();
            };
        }
    }
}
