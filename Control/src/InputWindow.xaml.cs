/*
 * Implements a numeric entry view around a XAML InputPanel, with its own dependency properties for
 * limits, unit, title and the displayed result. The panel's InputUpdated copies live input into
 * inputTxb. Its EnterClick writes the entered value's string to Display. Unlike InputTextBox,
 * nothing here rounds, limits or validates the value.
 */
using Control.Controls.Events.EventArgs;
using System.Windows;
using System.Windows.Controls;

namespace Control.Controls
{
    public partial class InputWindow : UserControl
    {
        //Property

        public static readonly DependencyProperty MaxValueProperty =
            DependencyProperty.Register("MaxValue", typeof(double?), typeof(InputWindow), new PropertyMetadata(null));
        public double? MaxValue
        {
            get { return (double?)GetValue(MaxValueProperty); }
            set { SetValue(MaxValueProperty, value); }
        }

        public static readonly DependencyProperty MinValueProperty =
            DependencyProperty.Register("MinValue", typeof(double?), typeof(InputWindow), new PropertyMetadata(null));
        public double? MinValue
        {
            get { return (double?)GetValue(MinValueProperty); }
            set { SetValue(MinValueProperty, value); }
        }

        public static readonly DependencyProperty InputUnitProperty =
            DependencyProperty.Register("InputUnit", typeof(string), typeof(InputWindow), new PropertyMetadata(string.Empty));
        public string InputUnit
        {
            get { return (string)GetValue(InputUnitProperty); }
            set { SetValue(InputUnitProperty, value); }
        }

        public static readonly DependencyProperty TitleProperty =
            DependencyProperty.Register("Title", typeof(string), typeof(InputWindow), new PropertyMetadata(string.Empty));
        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        public static readonly DependencyProperty DisplayProperty =
            DependencyProperty.Register("Display", typeof(string), typeof(InputWindow), new PropertyMetadata(string.Empty));
        public string Display
        {
            get { return (string)GetValue(DisplayProperty); }
            set { SetValue(DisplayProperty, value); }
        }

        public InputWindow()
        {
            InitializeComponent();
            // XAML bindings inside this control resolve against its own properties. Bindings
            // placed on this element by a parent, with no explicit source, also resolve against
            // it.
            this.DataContext = this;
        }

        private void InputPanel_InputUpdated(object sender, InputUpdatedRoutedEventArgs e)
        {
            this.inputTxb.Text = e.Input;
        }

        /// <summary>
        /// Display receives only the value's ToString() output. It starts as string.Empty.
        /// </summary>
        private void InputPanel_EnterClick(object sender, EnterClickRoutedEventArgs e)
        {
            this.Display = e.Value.ToString();
        }
    }
}
