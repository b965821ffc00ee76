using System.Windows.Controls;
using System.Windows.Input;

namespace LandaNia.Views.FileLoadDialogViews
{
    /// <summary>
    /// FileLoadDialogView.
    /// </summary>
    public partial class FileLoadDialogView : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FileLoadDialogView"/> class.
        /// </summary>
        public FileLoadDialogView()
        {
            this.InitializeComponent();
        }

        private void ListBox_ManipulationBoundaryFeedback(object sender, ManipulationBoundaryFeedbackEventArgs e)
        {
            e.Handled = true;
        }
    }
}
