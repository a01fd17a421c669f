/*
 * Code-behind for a user control that only loads its XAML and holds no logic of its own.
 */
using System.Windows.Controls;

namespace ClientWPF.Views.Members
{
    /// <summary>
    /// Interaction logic for CircleCreateInviteMessages.xaml
    /// </summary>
    public partial class CircleCreateInviteMessages : UserControl
    {
        public CircleCreateInviteMessages()
        {
            InitializeComponent();
        }
    }
}
