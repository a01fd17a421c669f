using System.Windows.Controls;

namespace ClientWPF.Views.Topic
{
    /// <summary>
    /// Interaction logic for JoinATopic.xaml
    /// </summary>
    public partial class JoinATopic : UserControl
    {
        public JoinATopic()
        {
            InitializeComponent();
        }
    }
}
