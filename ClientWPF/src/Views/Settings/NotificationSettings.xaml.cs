using System.Windows.Controls;

namespace ClientWPF.Views.Settings
{
    /// <summary>
    /// Interaction logic for NotificationSettings.xaml
    /// </summary>
    public partial class NotificationSettings : UserControl
    {
        public NotificationSettings()
        {
            InitializeComponent();
        }
    }
}
