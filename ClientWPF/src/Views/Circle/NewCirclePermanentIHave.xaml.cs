/*
 * A XAML user control with no logic of its own; its constructor only builds the controls its
 * markup declares.
 */
using System.Windows.Controls;

namespace ClientWPF.Views.Circle
{
    /// <summary>
    /// Interaction logic for NewCirclePermanentIHave.xaml
    /// </summary>
    public partial class NewCirclePermanentIHave : UserControl
    {
        public NewCirclePermanentIHave()
        {
            InitializeComponent();
        }
    }
}
