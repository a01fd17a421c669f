using System.Windows.Controls;

namespace ClientWPF.Views.Thread
{
    /// <summary>
    /// Interaction logic for NewThread.xaml
    /// </summary>
    public partial class NewThread : UserControl
    {
        public NewThread()
        {
            InitializeComponent();
        }
    }
}
