using System.Windows;

namespace ClientWPF.Views
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
            // MainRegion can be navigated once the window has loaded.
            Loaded += delegate
            {
                (DataContext as ViewModels.MainWindowViewModel).Load();
            };
        }
    }
}
