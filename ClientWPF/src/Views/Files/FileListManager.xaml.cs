/*
 * Code-behind for a file list in a ListView. The constructor stores the view model from the
 * DataContext, and each handler uses that stored instance. Buttons open their context menu on left
 * click. The drag handlers track the drag with a drop-target helper and give dropped file paths to
 * the view model, and menu items send their header and file to it.
 */
using ClientWPF.Base;
using ClientWPF.ViewModels.Files;
using Prism.Mvvm;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Interop;
using System.Windows.Input;
using System.Runtime.InteropServices.ComTypes;

namespace ClientWPF.Views.Files {
    /// <summary>
    /// Interaction logic for FileListManager.xaml
    /// </summary>
    public partial class FileListManager : UserControl {

        private FileListManagerViewModel _viewModel;

        private IDropTargetHelper ddHelper = (IDropTargetHelper)new DragDropHelper();

        public FileListManager() {
            InitializeComponent();
            // Read once here; the handlers below use this stored instance instead of rereading
            // DataContext.
            this._viewModel = this.DataContext as FileListManagerViewModel;
        }

        private void Button_MouseRightButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e) {
            e.Handled = true;
        }

        private void Button_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e) {

            Button button = sender as Button;
            if(button != null) {
                button.ContextMenu.IsOpen = true;
            }
        }

        private void ListView_Drop(object sender, DragEventArgs e) {

            this.ddHelper.DragLeave();

            if(e.Data.GetDataPresent(DataFormats.FileDrop)) {
                _viewModel.IsDraggingAndDropping = true;
                _viewModel.ListOfFilesDragged = BaseFile.GetListFileDraggedFromListString((string[])e.Data.GetData(DataFormats.FileDrop));
            }
        }

        /// <summary>
        /// Runs before ListView_Drop, since tunnelling events come before bubbling ones, so the
        /// flag is cleared first and only a file drop sets it again.
        /// </summary>
        private void ListView_PreviewDrop(object sender, DragEventArgs e) {

            _viewModel.IsDraggingAndDropping = false;

            this.ddHelper.DragLeave();
        }

        private void ListView_DragEnter(object sender, DragEventArgs e) {

            _viewModel.IsDraggingAndDropping = true;

            e.Effects = DragDropEffects.Copy;
            // Truncated to whole screen pixels for the helper: 45.9 becomes 45.
            Point p = PointToScreen(e.GetPosition(this));
            Win32Point wp;
            wp.x = (int)p.X;
            wp.y = (int)p.Y;
            ddHelper.DragEnter(new WindowInteropHelper(Application.Current.MainWindow).Handle, e.Data as System.Runtime.InteropServices.ComTypes.IDataObject, ref wp, (int)e.Effects);
        }

        private void ListView_DragLeave(object sender, EventArgs e) {

            this.ddHelper.DragLeave();

            _viewModel.IsDraggingAndDropping = false;
        }

        private void ListView_DragOver(object sender, DragEventArgs e) {

            e.Effects = DragDropEffects.Copy;
            e.Handled = true;

            Point p = PointToScreen(e.GetPosition(this));

            Win32Point wp;
            wp.x = (int)p.X;
            wp.y = (int)p.Y;

            ddHelper.DragOver(ref wp, (int)e.Effects);
        }

        private void MenuItem_Click(object sender, RoutedEventArgs e) {
            // The item's header text names the action, and its DataContext is the file the menu
            // belongs to; both casts depend on that binding.
            _viewModel.Act((string)((MenuItem)sender).Header, (Models.File)((MenuItem)sender).DataContext);
        }
    }



}
