using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace LandaNia.Views
{
    /// <summary>
    /// FilePathSelectDialogView.
    /// </summary>
    public partial class FilePathSelectDialogView : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FilePathSelectDialogView"/> class.
        /// </summary>
        public FilePathSelectDialogView()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Forwards the execute button to the single main window instance, which raises its Execute
        /// event to whoever subscribed.
        /// </summary>
        private void BtnExc_Click(object sender, RoutedEventArgs e)
        {
            var mainWindow = FilePathSelectMainWindow.GetInstance();
            if (mainWindow != null)
            {
                mainWindow.ToExecute();
            }

        }

        /// <summary>
        /// Marking the event handled stops WPF from moving the whole window when a touch pan
        /// reaches the end of the list.
        /// </summary>
        private void ListBox_ManipulationBoundaryFeedback(object sender, ManipulationBoundaryFeedbackEventArgs e)
        {
            e.Handled = true;
        }
    }
}
