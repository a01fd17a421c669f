/*
 * Code-behind for a tag-entry control: text in the Tag box is published as a new tag when Return
 * is pressed or the add button is clicked, and the box is then cleared. A separate button
 * publishes a request to close the view.
 */
using ClientWPF.Base;
using System;
using System.Windows.Controls;
using System.Windows.Input;

namespace ClientWPF.Views.Commons
{
    /// <summary>
    /// Lógica de interacción para Tokenizing.xaml
    /// </summary>
    public partial class Tokenizing : System.Windows.Controls.UserControl
    {
        public Tokenizing()
        {
            InitializeComponent();
            this.Loaded += new System.Windows.RoutedEventHandler((a, b) =>
            {
                // Tag here is the named text box, not FrameworkElement.Tag, and focusing it on
                // Loaded lets typing start at once.
                this.Tag.Focus();
            });
        }

        #region Events XAML 

        private void txtInput_KeyUp(object sender, KeyEventArgs e)
        {
            // Only Return adds a tag, and other keys leave the text as it is.
            if (e.Key == Key.Return)
            {
                TextBox tagText = (TextBox)sender;
                AddNewTag(tagText);
            }
        }

        #endregion Events XAML 

        #region Events 

        private void Button_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            BaseNotifications.PublishTagCloseView();
        }

        private void AddButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            AddNewTag(Tag);
        }

        #endregion Events 

        #region My funtions
        private void AddNewTag(System.Windows.Controls.TextBox tagText)
        {
            // Null or empty text publishes nothing, so pressing Return on a cleared box adds no
            // blank tag.
            if (tagText!=null && !String.IsNullOrEmpty(tagText.Text))
            {
                BaseNotifications.PublishTagAddThread(tagText.Text);
                // Cleared after publishing so the same text is not sent twice.
                tagText.Text = "";
            }
        }
        #endregion My Funciotns
    }
}
