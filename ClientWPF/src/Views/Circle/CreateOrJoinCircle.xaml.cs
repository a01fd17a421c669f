using System.Windows.Controls;

namespace ClientWPF.Views.Circle
{
    /// <summary>
    /// Interaction logic for CreateOrJoinCircle.xaml
    /// </summary>
    public partial class CreateOrJoinCircle : UserControl
    {
        public CreateOrJoinCircle()
        {
            InitializeComponent();
        }
    }
}
