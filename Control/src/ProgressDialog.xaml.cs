using System.Windows;

namespace Control.Controls
{
    /// <summary>
    /// Shows the progress of a run over <c>max - min</c> items; the caller advances it with
    /// <see cref="CountUp"/> after each item and closes it when done.
    /// </summary>
    public partial class ProgressDialog : Window
    {
        public ProgressDialog(string title, string message, int min, int max)
        {
            InitializeComponent();
            Title = title;
            messageText.Text = message;
            progressBar.Minimum = min;
            progressBar.Maximum = max;
            progressBar.Value = min;
        }

        public void CountUp()
        {
            progressBar.Value++;
        }
    }
}
