/*
 * Implements a numeric entry control that keeps a nullable double Value alongside a draft string
 * ValueTempStr, which is mirrored into displayTxt. Whenever Value, MaxValue, MinValue,
 * DecimalPoint, DefaultValue or MaxLength changes, the Value setter runs again. It limits, rounds
 * and step-aligns the number and rewrites the draft. Arrow keys and the mouse wheel step the draft
 * only. Return, focus loss, popup close or the panel's Enter commit it through SetValueFromStr,
 * which falls back to DefaultValue when parsing fails. A double click or touch opens a popup
 * InputPanel seeded with the current text and limits. IDataErrorInfo validation reports parse and
 * range messages for ValueTempStr.
 */
using Control.Controls.Events;
using System;
using System.ComponentModel;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Control.Controls
{
    public partial class InputTextBox : UserControl, IDataErrorInfo
    {
        public InputTextBox()
        {
            // Creates the XAML-named elements displayTxt, inputTxt, inputPanel and
            // NumberPanelPopup that every handler below relies on.
            InitializeComponent();
        }

        /// <summary>
        /// Holds the uncommitted text. Its change callback rejects disallowed characters and copies
        /// the text into displayTxt.
        /// </summary>
        private static readonly DependencyProperty ValueTempStrProperty =
            DependencyProperty.Register("ValueTempStr", typeof(string), typeof(InputTextBox), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnValueTempStrChanged));
        public string ValueTempStr
        {
            get { return (string)GetValue(ValueTempStrProperty); }
            set { SetValue(ValueTempStrProperty, value); }
        }
        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register("Value", typeof(double?), typeof(InputTextBox), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnValueRuleChanged));
        public double? Value
        {
            get { return (double?)GetValue(ValueProperty); }
            set
            {
                // Non-null values go through three steps in order: limits, rounding, then step
                // alignment. For example, with DecimalPoint 1, an input of 2.25 rounds away from
                // zero to 2.3. DecimalPoint must stay within 0 to 15, the range Math.Round
                // accepts.
                if (value != null)
                {
                    value = InputPanel.ConvertMinMaxInRangeValue((double)value, this.MaxValue, this.MinValue);
                    value = Math.Round((double)value, this.DecimalPoint, MidpointRounding.AwayFromZero);
                    value = ConvertStepValue((double)value, this.Step);
                    this.ValueTempStr = InputPanel.ConvertDecimalStr(value, this.DecimalPoint, this.ValueTempStr);
                }
                else
                {
                    // A null value with a DefaultValue becomes the rounded default. Storing it
                    // fires OnValueRuleChanged, which runs this setter again with a non-null
                    // value, so the default is limited, stepped and written to ValueTempStr on
                    // that pass. Null with no default stays null.
                    if (this.DefaultValue != null)
                    {
                        value = this.DefaultValue;
                        value = Math.Round((double)value, this.DecimalPoint, MidpointRounding.AwayFromZero);
                    }
                }

                // Skipping an equal value stops OnValueRuleChanged from re-entering this
                // setter without end.
                if (Value != value) SetValue(ValueProperty, value);                
            }
        }

        /// <summary>
        /// Step alignment applies only in integer mode (DecimalPoint 0). Subtracting the remainder
        /// moves toward zero: 17 with step 5 gives 17 − 2 = 15, and −17 gives −17 − (−2) = −15. A
        /// zero Step makes the remainder NaN.
        /// </summary>
        private double ConvertStepValue(double value, double? step)
        {
            if(step != null && this.DecimalPoint == 0)
            {
                var mod = value % (double)step;
                return InputPanel.ConvertMinMaxInRangeValue(value - mod, this.MaxValue, this.MinValue);
            }
            return value;
        }

        public static readonly DependencyProperty MaxLengthProperty =
            DependencyProperty.Register("MaxLength", typeof(int), typeof(InputTextBox), new FrameworkPropertyMetadata(10, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnValueRuleChanged));
        public int MaxLength
        {
            get { return (int)GetValue(MaxLengthProperty); }
            set
            {
                SetValue(MaxLengthProperty, value);
                this.Value = this.Value;
            }
        }

        public static readonly DependencyProperty StepProperty =
            DependencyProperty.Register("Step", typeof(double?), typeof(InputTextBox), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
        public double? Step
        {
            get { return (double?)GetValue(StepProperty); }
            set { SetValue(StepProperty, value); }
        }

        /// <summary>
        /// Default 8. A value of 0 switches to integer mode: the character filter drops '.', step
        /// alignment turns on, the panel gets UseDecimalPoint false, and arrow stepping defaults to
        /// 0.1^0 = 1.
        /// </summary>
        public static readonly DependencyProperty DecimalPointProperty =
            DependencyProperty.Register("DecimalPoint", typeof(int), typeof(InputTextBox), new FrameworkPropertyMetadata(8, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnValueRuleChanged));
        public int DecimalPoint
        {
            get { return (int)GetValue(DecimalPointProperty); }
            set
            {
                SetValue(DecimalPointProperty, value);
                this.Value = this.Value;
            }
        }

        /// <summary>
        /// Serves as the fallback for a null Value and for committed text that does not parse. It
        /// also makes empty text a validation error.
        /// </summary>
        public static readonly DependencyProperty DefaultValueProperty =
            DependencyProperty.Register("DefaultValue", typeof(double?), typeof(InputTextBox), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnValueRuleChanged));
        public double? DefaultValue
        {
            get { return (double?)GetValue(DefaultValueProperty); }
            set
            {
                SetValue(DefaultValueProperty, value);
                this.Value = this.Value;
            }
        }

        public static readonly DependencyProperty MaxValueProperty =
        DependencyProperty.Register("MaxValue", typeof(double?), typeof(InputTextBox), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnValueRuleChanged));
        public double? MaxValue
        {
            get { return (double?)GetValue(MaxValueProperty); }
            set
            {
                SetValue(MaxValueProperty, value);
                this.Value = this.Value;
            }
        }

        public static readonly DependencyProperty MinValueProperty =
            DependencyProperty.Register("MinValue", typeof(double?), typeof(InputTextBox), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnValueRuleChanged));
        public double? MinValue
        {
            get { return (double?)GetValue(MinValueProperty); }
            set
            {
                SetValue(MinValueProperty, value);
                this.Value = this.Value;
            }
        }

        private static readonly DependencyProperty InputUnitProperty =
            DependencyProperty.Register("InputUnit", typeof(string), typeof(InputTextBox), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
        private string InputUnit
        {
            get { return (string)GetValue(InputUnitProperty); }
            set { SetValue(InputUnitProperty, value); }
        }

        public static readonly DependencyProperty DisplayProperty =
            DependencyProperty.Register("Display", typeof(string), typeof(InputTextBox), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
        public string Display
        {
            get { return (string)GetValue(DisplayProperty); }
            set { SetValue(DisplayProperty, value); }
        }

        public static readonly DependencyProperty HasInputPanelProperty =
            DependencyProperty.Register("HasInputPanel", typeof(bool), typeof(InputTextBox), new PropertyMetadata(true));
        /// <summary>
        /// The registration has no change callback, so inputTxt.IsEnabled follows this flag only
        /// when it is set through this setter. OpenInputPanel checks it before opening.
        /// </summary>
        public bool HasInputPanel
        {
            get { return (bool)GetValue(HasInputPanelProperty); }
            set
            {
                SetValue(HasInputPanelProperty, value);
                if (value) inputTxt.IsEnabled = true;
                else inputTxt.IsEnabled = false;
            }
        }

        /// <summary>
        /// Set from InputPanel_InputUpdated to whether the panel's current input fails
        /// ValidateValue.
        /// </summary>
        public static readonly DependencyProperty IsErrorValueProperty =
            DependencyProperty.Register("IsErrorValue", typeof(bool), typeof(InputTextBox), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
        private bool IsErrorValue
        {
            get { return (bool)GetValue(IsErrorValueProperty); }
            set { SetValue(IsErrorValueProperty, value); }
        }

        public string Error
        {
            get { return null; }
        }

        /// <summary>
        /// WPF queries this per bound property. Only ValueTempStr is validated; every other name
        /// returns null, meaning no error.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                string result = null;

                if (columnName == "ValueTempStr")
                {
                    result = this.ValidateValue(this.ValueTempStr);
                }
               
                return result;
            }
        }

        /// <summary>
        /// Returns null when valid, otherwise a message. Empty text is an error ("Empty") only when
        /// DefaultValue is set. For example, with MaxValue 10, "10.5" yields "Max value [10]". Text
        /// such as "1-2" passes the character filter but fails TryParse and yields "Invalid value".
        /// </summary>
        private string ValidateValue(string checkStr)
        {
            string validationResult = null;

            if (String.IsNullOrEmpty(checkStr))
            {
                validationResult = this.DefaultValue != null ? "Empty" : null;
            }
            else
            {
                double checkValue;
                if (double.TryParse(checkStr, out checkValue))
                {
                    // When MaxValue is below MinValue, no range message is produced at all.
                    if (this.MaxValue != null && this.MinValue != null && (double)this.MaxValue < (double)this.MinValue) //vice versa
                    {
                    }
                    else
                    {
                        if (this.MaxValue != null)
                        {
                            // Limits are compared after InputPanel.Floor with DecimalPoint, not as
                            // raw values.
                            if (checkValue.CompareTo(InputPanel.Floor((double)this.MaxValue, this.DecimalPoint)) > 0)
                            {
                                validationResult = "Max value [" + this.MaxValue + "]";
                            }
                        }

                        if (this.MinValue != null)
                        {
                            // This check runs after the MaxValue check, so if both fail, the min
                            // message is the one returned.
                            if (checkValue.CompareTo(InputPanel.Floor((double)this.MinValue, this.DecimalPoint)) < 0)
                            {
                                validationResult = "Min value [" + this.MinValue + "]";
                            }
                        }
                    }
                }
                else
                {
                    validationResult = "Invalid value";
                }
            }

            return validationResult;
        }

        /// <summary>
        /// Accepts only digits and '-', plus '.' when DecimalPoint is non-zero. Any other character
        /// restores the previous text; for example, "12.5" typed over "12" in integer mode reverts
        /// to "12". The restore fires this callback again with the old text, which passes the
        /// filter.
        /// </summary>
        private static void OnValueTempStrChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            InputTextBox inputTextBox = d as InputTextBox;
            if (inputTextBox == null) return; // not of the proper type - exit

            Regex regex = new Regex(inputTextBox.DecimalPoint == 0 ? "[^0-9-]+" : "[^0-9.-]+");
            if (regex.IsMatch(e.NewValue.ToString()) && e.OldValue != null)
            {
                inputTextBox.ValueTempStr = e.OldValue.ToString();
            }

            // After a revert, ValueTempStr holds the old text, so displayTxt is synced from the
            // property rather than from e.NewValue. The comparison avoids rewriting an identical
            // Text.
            if (inputTextBox.displayTxt.Text != inputTextBox.ValueTempStr)
            {
                inputTextBox.displayTxt.Text = inputTextBox.ValueTempStr;
            }

        }

        /// <summary>
        /// Shared callback for Value and the rule properties. It calls the CLR setter so that
        /// values arriving through bindings, styles or markup, which bypass that setter, are still
        /// normalised.
        /// </summary>
        private static void OnValueRuleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            InputTextBox inputTextBox = d as InputTextBox;
            if (inputTextBox == null) return; // not of the proper type - exit

            inputTextBox.Value = inputTextBox.Value;
        }

        /// <summary>
        /// Mirrors the panel's typed input into inputTxt and flags errors live. Value and
        /// ValueTempStr stay unchanged until Enter.
        /// </summary>
        private void InputPanel_InputUpdated(object sender, Events.EventArgs.InputUpdatedRoutedEventArgs e)
        {
            this.inputTxt.Text = e.Input;

            this.IsErrorValue = ValidateValue(this.inputTxt.Text) != null;
        }

        private void TextBox_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            this.OpenInputPanel();
        }

        private void displayTxt_TouchUp(object sender, TouchEventArgs e)
        {
            this.OpenInputPanel();
        }

        /// <summary>
        /// Each opening copies the current limits, Step, DefaultValue and decimal settings into the
        /// panel, so changes made since the last opening take effect. The panel starts from
        /// displayTxt's text while inputTxt is cleared.
        /// </summary>
        private void OpenInputPanel()
        {
            if (this.HasInputPanel)
            {
                this.inputTxt.Text = "";
                this.inputPanel.IsNotSetValueYet = true;
                this.inputPanel.Input = this.displayTxt.Text;
                this.inputPanel.MaxValue = this.MaxValue;
                this.inputPanel.MinValue = this.MinValue;
                this.inputPanel.Step = this.Step;
                this.inputPanel.DefaultValue = this.DefaultValue;
                this.inputPanel.UseDecimalPoint = this.DecimalPoint != 0;
                this.inputPanel.DecimalPoint = this.DecimalPoint;

                // Swaps the read-only display for inputTxt and focuses it. While the popup is
                // open, displayTxt_LostFocus skips committing.
                this.displayTxt.Visibility = Visibility.Collapsed;
                this.inputTxt.Visibility = Visibility.Visible;
                this.NumberPanelPopup.IsOpen = true;
                this.inputTxt.Focus();
            }
        }

        /// <summary>
        /// Return commits the draft. A successful parse also clears keyboard focus, which in turn
        /// raises LostFocus.
        /// </summary>
        private void displayTxt_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (sender is TextBox)
            {
                var s = (TextBox)sender;

                if (s.IsKeyboardFocusWithin == false) return;

                switch (e.Key)
                {
                    case Key.Return:
                        this.SetValueFromStr(this.ValueTempStr);
                        break;
                }
            }
        }

        /// <summary>
        /// Up and Down step the draft. Marking them handled keeps the TextBox from moving the
        /// caret.
        /// </summary>
        private void displayTxt_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (sender is TextBox)
            {
                var s = (TextBox)sender;

                if (s.IsKeyboardFocusWithin == false) return;

                switch (e.Key)
                {
                    case Key.Up:
                        this.PlusMinusTempValueStr(true);
                        e.Handled = true;
                        break;
                    case Key.Down:
                        this.PlusMinusTempValueStr(false);
                        e.Handled = true;
                        break;
                }
            }
        }

        /// <summary>
        /// Commits inputTxt's text, not ValueTempStr, then restores the display and closes the
        /// popup.
        /// </summary>
        private void InputPanel_EnterClick(object sender, Events.EventArgs.EnterClickRoutedEventArgs e)
        {
            this.SetValueFromStr(inputTxt.Text);

            this.displayTxt.Visibility = Visibility.Visible;
            this.inputTxt.Visibility = Visibility.Collapsed;
            this.NumberPanelPopup.IsOpen = false;
        }

        /// <summary>
        /// Parses with double.TryParse. Text that fails to parse, including empty text, commits
        /// DefaultValue, which may be null, and leaves focus where it is. The popup-close and
        /// lost-focus paths pass clearFocus false.
        /// </summary>
        private void SetValueFromStr(string str, bool clearFocus = true)
        {
            double value;
            if (double.TryParse(str, out value))
            {
                this.Value = value;
                if (clearFocus) Keyboard.ClearFocus();
            }
            else
            {
                this.Value = this.DefaultValue;
            }
        }

        /// <summary>
        /// Unlike InputPanel_EnterClick, this commits the draft ValueTempStr rather than inputTxt's
        /// text.
        /// </summary>
        private void popUpClose(object sender, RoutedEventArgs e)
        {
            this.SetValueFromStr(ValueTempStr, false);

            this.displayTxt.Visibility = Visibility.Visible;
            this.inputTxt.Visibility = Visibility.Collapsed;
            this.NumberPanelPopup.IsOpen = false;
        }

        /// <summary>
        /// Opening the popup moves focus to inputTxt. Committing here is skipped so that EnterClick
        /// or popUpClose decides the value.
        /// </summary>
        private void displayTxt_LostFocus(object sender, RoutedEventArgs e)
        {
            if (!this.NumberPanelPopup.IsOpen)
            {
                this.SetValueFromStr(ValueTempStr, false);
            }
        }

        /// <summary>
        /// A positive Delta steps up. Marking the event handled stops an enclosing scroller from
        /// scrolling.
        /// </summary>
        private void displayTxt_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            if (sender is UIElement)
            {
                var s = (UIElement)sender;

                if (s.IsKeyboardFocusWithin == false) return;

                e.Handled = true;
                PlusMinusTempValueStr(e.Delta > 0);
            }
        }

        /// <summary>
        /// Changes only the draft string; Value changes on a later commit. The amount is Step, or
        /// 10^−DecimalPoint without one. For example, with DecimalPoint 1 and MaxValue 10, "9.95"
        /// plus 0.1 gives 10.05, which is held at 10. Only the limit in the direction of the move
        /// is applied.
        /// </summary>
        private void PlusMinusTempValueStr(bool isPlus)
        {
            double result;
            if (double.TryParse(ValueTempStr, out result))
            {
                double plusMinusAmount = Step != null ? (double)Step : Math.Pow(0.1, DecimalPoint);


                if (isPlus)
                {
                    result += plusMinusAmount;
                    if (this.MaxValue != null)
                    {
                        if (result.CompareTo((double)MaxValue) > 0)
                        {
                            result = (double)MaxValue;
                        }
                    }
                }
                else
                {
                    result -= plusMinusAmount;
                    if (this.MinValue != null)
                    {
                        if (result.CompareTo((double)MinValue) < 0)
                        {
                            result = (double)MinValue;
                        }
                    }
                }

                ValueTempStr = InputPanel.ConvertDecimalStr(result, this.DecimalPoint, ValueTempStr);
            }
            else
            {
                // A draft that does not parse is replaced by DefaultValue's text.
                ValueTempStr = InputPanel.ConvertDecimalStr(DefaultValue, this.DecimalPoint, ValueTempStr);
            }
        }
    }
}
