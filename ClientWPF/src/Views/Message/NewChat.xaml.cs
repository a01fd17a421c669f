/*
 * Puts focus on the name field when loaded, and filters members on each key press.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ClientWPF.Views.Message
{
    /// <summary>
    /// Interaction logic for NewChat.xaml
    /// </summary>
    public partial class NewChat : UserControl
    {
        public NewChat()
        {
            InitializeComponent();

            Loaded += delegate
            {
                NameFocus.Focus();
            };
        }

        /// <summary>
        /// KeyDown fires before the key's character reaches Text, so the filter sees the text as it
        /// was before this keystroke.
        /// </summary>
        private void UIElement_OnKeyDown(object sender, KeyEventArgs e)
        {
            (DataContext as ViewModels.Message.NewChatViewModel).FilterMember((sender as TextBox).Text);
        }
    }
}
