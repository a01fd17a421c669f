/*
 * Code-behind for a file list shown in a WebView2 browser. The constructor takes the view model
 * from the DataContext and starts browser setup. Buttons open their context menu on left click.
 * The ListView drag handlers pass screen positions to a drop-target helper and give dropped file
 * paths to the view model.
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
using Microsoft.Web.WebView2.Core;

namespace ClientWPF.Views.Files {
    /// <summary>
    /// Interaction logic for FileListHtml.xaml
    /// </summary>
    public partial class FileListHtml : UserControl {

        private FileListHtmlViewModel _viewModel;

        /// <summary>
        /// Gets enter and over calls with screen positions from the drag handlers below; drop,
        /// preview drop and leave each call DragLeave to end the drag.
        /// </summary>
        private IDropTargetHelper ddHelper = (IDropTargetHelper)new DragDropHelper();

        public FileListHtml() {
            InitializeComponent();
            this._viewModel = (FileListHtmlViewModel)this.DataContext;

            // Not awaited, so the constructor returns before the browser is ready.
            this.InitializeAsync();

        }

        private async void InitializeAsync()
        {
            // The CoreWebView2 must exist before the view model gets the control, so this await
            // comes first.
            await this.WebBrowserFileList.EnsureCoreWebView2Async(await BaseValues.GetCoreWebView2Environment());

            this._viewModel.InitializeWebBrowser(WebBrowserFileList);
        }

        private void Button_MouseRightButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e) {
            // Marking the right-button release handled stops it routing further.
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

            var viewModel = this.DataContext as FileListHtmlViewModel;

            // PreviewDrop has already cleared the flag, so only a file drop sets it again and
            // passes the paths; dropped text leaves it false.
            if(e.Data.GetDataPresent(DataFormats.FileDrop)) {
                viewModel.IsDraggingAndDropping = true;
                viewModel.ListOfFilesDragged = BaseFile.GetListFileDraggedFromListString((string[])e.Data.GetData(DataFormats.FileDrop));
            }
        }

        private void ListView_PreviewDrop(object sender, DragEventArgs e) {

            (this.DataContext as FileListHtmlViewModel).IsDraggingAndDropping = false;

            this.ddHelper.DragLeave();
        }

        private void ListView_DragEnter(object sender, DragEventArgs e) {

            (this.DataContext as FileListHtmlViewModel).IsDraggingAndDropping = true;

            e.Effects = DragDropEffects.Copy;
            // The position is converted to screen coordinates and truncated to whole pixels: 120.7
            // becomes 120.
            Point p = PointToScreen(e.GetPosition(this));
            Win32Point wp;
            wp.x = (int)p.X;
            wp.y = (int)p.Y;
            ddHelper.DragEnter(new WindowInteropHelper(Application.Current.MainWindow).Handle, e.Data as System.Runtime.InteropServices.ComTypes.IDataObject, ref wp, (int)e.Effects);
        }

        private void ListView_DragLeave(object sender, EventArgs e) {

            this.ddHelper.DragLeave();

            (this.DataContext as FileListHtmlViewModel).IsDraggingAndDropping = false;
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
        }
    }



}
