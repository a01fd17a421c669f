/*
 * Code-behind for a XAML user control whose constructor does nothing beyond building the controls
 * declared in its markup.
 */
using System.Windows.Controls;

namespace ClientWPF.Views.Members
{
    /// <summary>
    /// Interaction logic for MemberRemoveFromCircle.xaml
    /// </summary>
    public partial class MemberRemoveFromCircle : UserControl
    {
        public MemberRemoveFromCircle()
        {
            InitializeComponent();
        }
    }
}
