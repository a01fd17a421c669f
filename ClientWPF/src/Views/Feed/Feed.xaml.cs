using System.Windows.Controls;

namespace ClientWPF.Views.Feed
{
    /// <summary>
    /// Interaction logic for Feed.xaml
    /// </summary>
    public partial class Feed : UserControl
    {
        public Feed()
        {
            InitializeComponent();
        }
    }
}
