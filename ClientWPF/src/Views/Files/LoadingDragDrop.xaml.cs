using System.Windows.Controls;
using System.Windows.Data;

namespace ClientWPF.Views.Files
{
    /// <summary>
    /// Covers the list while files are dragged over it or being added (the view model's
    /// IsDraggingAndDropping).
    /// </summary>
    public partial class LoadingDragDrop : UserControl
    {
        public LoadingDragDrop()
        {
            InitializeComponent();
            SetBinding(VisibilityProperty, new Binding("IsDraggingAndDropping") { Converter = new BooleanToVisibilityConverter() });
        }
    }
}
