using ClientWPF.Models;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ClientWPF.Views.Topic
{
    /// <summary>
    /// Interaction logic for TopicList.xaml
    /// </summary>
    public partial class TopicList : UserControl
    {
        private ViewModels.Topic.TopicListViewModel _viewModel;

        public TopicList()
        {
            InitializeComponent();
            _viewModel = DataContext as ViewModels.Topic.TopicListViewModel;
        }

        /// <summary>
        /// A click on the section title opens or closes the topics (advanced mode only).
        /// </summary>
        private void TopicsList_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if ((e.OriginalSource as FrameworkElement)?.DataContext is TopicModel t && t.Topic.Type == eNums.TypeTopic.Title)
                _viewModel.TopicTitleTaped();
        }

        /// <summary>
        /// A bottom entry runs its command; the view model clears IsSelectedListBottom once its
        /// dialog is done, and the entry is unselected then.
        /// </summary>
        private void BottomList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!(BottomList.SelectedItem is ListBoxItem item))
                return;
            _viewModel.IsSelectedListBottom = true;
            _viewModel.TopicSelectedCommand.Execute(item.Tag);
            if (!_viewModel.IsSelectedListBottom)
                BottomList.SelectedIndex = -1;
        }
    }
}
