/*
 * Code-behind for a list of circles that forwards every selection change to the view model,
 * passing the chosen circle or null when the selection is cleared.
 */
using ClientWPF.Base;
using ClientWPF.Models;
using ClientWPF.ViewModels.Circle;
using log4net;
using Prism.Events;
using System.Security.Policy;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace ClientWPF.Views.Circle
{
    /// <summary>
    /// Lógica de interacción para CircleListImages.xaml
    /// </summary>
    public partial class CircleListImages : UserControl
    {
        #region Properties 
        private ClientWPF.ViewModels.Circle.CircleListImagesViewModel _viewModel { get; set; }
        #endregion Properties

        #region Constructors
        public CircleListImages()
        {
            InitializeComponent();
            // The cast yields null if the DataContext is not a CircleListImagesViewModel.
            _viewModel = DataContext as CircleListImagesViewModel;
        }
        #endregion Constructors

        /// <summary>
        /// Selected a item
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MyItems_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectedIndex is -1 when nothing is selected, and the check below turns that into a
            // null circle.
            int index = (sender as ListView).SelectedIndex;
            CircleModel selectedCircle = null;
            if (index >= 0)
            {
                // The list position is used directly as an index into the view model's Circles
                // collection.
                selectedCircle = _viewModel.Circles[index];
            }
            _viewModel.CircleChangedFromList(selectedCircle);

        }
    }
}
