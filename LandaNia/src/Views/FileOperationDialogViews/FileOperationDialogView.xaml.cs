using System.Windows.Controls;
using System.Windows.Input;

namespace LandaNia.Views.FileOperationDialogViews
{
    /// <summary>
    /// FileOperationDialogView.
    /// </summary>
    public partial class FileOperationDialogView : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FileOperationDialogView"/> class.
        /// </summary>
        public FileOperationDialogView()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Handling the event keeps WPF from moving the window when a touch pan hits the list
        /// boundary.
        /// </summary>
        private void ListBox_ManipulationBoundaryFeedback(object sender, ManipulationBoundaryFeedbackEventArgs e)
        {
            e.Handled = true;
        }
    }
}
