/*
 * Code-behind for the keyboard control, turning physical key presses into actions on its
 * SoftwareKeyboardViewModel. On load it passes its two text boxes to the view model, and it
 * reports typed text as the current key. Enter triggers whichever on-screen key the view model has
 * selected. Digit, decimal and minus keys are fed back in as text input to the main text box.
 */
namespace ObdaVo.Views
{
    using ObdaVo.ViewModels;
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    public partial class SoftwareKeyboardView : UserControl
    {
        public SoftwareKeyboardView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Hands the text boxes to the view model once the window shows, after the caller has set
        /// the initial text, so the caret starts at its end.
        /// </summary>
        private void KeyboardView_Loaded(object sender, RoutedEventArgs e)
        {
            // Does nothing when the data context is not the keyboard view model.
            if (DataContext is SoftwareKeyboardViewModel viewModel)
            {
                viewModel.BindDisplayTextBoxCommand.Execute(this.txt);
                viewModel.BindExtensionTextBoxCommand.Execute(this.txtExt);
            }
        }

        private void KeyboardView_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Set key values for other input methods.
            SoftwareKeyboardViewModel viewModel = DataContext as SoftwareKeyboardViewModel;
            if (viewModel != null)
            {
                // The event is left unhandled, so the text still reaches its target.
                viewModel.SetCurrentKey(e.Text);
            }

        }

        private void KeyboardView_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            SoftwareKeyboardViewModel viewModel = DataContext as SoftwareKeyboardViewModel;
            if (viewModel == null)
            {
                return;
            }

            // Each recognised key is marked handled, which stops its routing to handlers that
            // ignore handled events.
            if (e.Key == Key.Left)
            {
                viewModel.StartToLeft();
                e.Handled = true;
            }
            else if (e.Key == Key.Right)
            {
                viewModel.StartToRight();
                e.Handled = true;
            }
            else if (e.Key == Key.Space)
            {
                // Space inserts one space through the same InputText path used for on-screen keys.
                viewModel.InputText(" ");
                e.Handled = true;
            }
            else if (e.Key == Key.Clear)
            {
                viewModel.ClearText();
                e.Handled = true;
            }
            else if (e.Key == Key.Delete)
            {
                viewModel.DeleteText();
                e.Handled = true;
            }
            else if (e.Key == Key.Capital)
            {
                // Caps toggles the layout: lower case goes to upper case, and any other layout,
                // upper case or Greek, goes to lower case.
                if (viewModel.CurrentKeyboardViewModel is ViewModels.KeyboardViewModels.LowerCaseKeyboardViewModel)
                {
                    viewModel.ChangeKeyboard(EnumManager.KeyboardType.UpperCase);
                }
                else
                {
                    viewModel.ChangeKeyboard(EnumManager.KeyboardType.LowerCase);
                }
                e.Handled = true;
            }
            else if (e.Key == Key.Back)
            {
                viewModel.BackSpaceText();
                e.Handled = true;
            }
            else if (e.Key == Key.Return)
            {
                // Enter presses the on-screen key currently selected, matched by its label string.
                var key = viewModel.CurrentKey.Key;
                if (key == "Left")
                {
                    viewModel.StartToLeft();
                }
                else if (key == "Right")
                {
                    viewModel.StartToRight();
                }
                else if (key == "Space")
                {
                    viewModel.InputText(" ");
                }
                else if (key == "Clear")
                {
                    viewModel.ClearText();
                }
                else if (key == "Delete")
                {
                    viewModel.DeleteText();
                }
                else if (key == "Caps")
                {
                    if (viewModel.CurrentKeyboardViewModel is ViewModels.KeyboardViewModels.LowerCaseKeyboardViewModel)
                    {
                        viewModel.ChangeKeyboard(EnumManager.KeyboardType.UpperCase);
                    }
                    else
                    {
                        viewModel.ChangeKeyboard(EnumManager.KeyboardType.LowerCase);
                    }
                }
                else if (key == "αβγ")
                {
                    // The label matches are literal: "αβγ" opens the Greek layout, while "abc" and
                    // "ABC" force lower and upper case.
                    viewModel.ChangeKeyboard(EnumManager.KeyboardType.GreekAlphabet);
                }
                else if (key == "abc")
                {
                    viewModel.ChangeKeyboard(EnumManager.KeyboardType.LowerCase);
                }
                else if (key == "ABC")
                {
                    viewModel.ChangeKeyboard(EnumManager.KeyboardType.UpperCase);
                }
                else if (key == "BackSpace")
                {
                    viewModel.BackSpaceText();
                }
                else if (key == "Done")
                {
                    viewModel.DoneText();
                }
                else
                {
                    // Any label not named above is typed as text, so a selected key labelled "q"
                    // inserts "q".
                    viewModel.InputText(key);
                }
                e.Handled = true;
            }
            else if (e.Key == Key.D0 || e.Key == Key.D1 || e.Key == Key.D2 || e.Key == Key.D3 || e.Key == Key.D4 ||
                     e.Key == Key.D5 || e.Key == Key.D6 || e.Key == Key.D7 || e.Key == Key.D8 || e.Key == Key.D9 ||
                     e.Key == Key.Decimal || e.Key == Key.Subtract)
            {
                // Only the top-row digit keys plus the keypad decimal and subtract keys reach
                // here, because keypad digits are not in the condition.
                var key = GetFrontPanelKey(e.Key);
                if (!string.IsNullOrEmpty(key))
                {
                    // Starting a composition aimed at txt raises the normal text-input events as
                    // if the character had been typed there, instead of setting the text directly.
                    TextCompositionManager.StartComposition(new TextComposition(InputManager.Current,
                        this.txt, key));
                }
                e.Handled = true;
            }
        }

        /// <summary>
        /// Maps each accepted key to its character, such as Key.D7 to "7" and Key.Subtract to "-".
        /// Any other key gives an empty string, which the caller skips.
        /// </summary>
        private string GetFrontPanelKey(Key key)
        {
            switch (key)
            {
                case Key.D0: return "0";
                case Key.D1: return "1";
                case Key.D2: return "2";
                case Key.D3: return "3";
                case Key.D4: return "4";
                case Key.D5: return "5";
                case Key.D6: return "6";
                case Key.D7: return "7";
                case Key.D8: return "8";
                case Key.D9: return "9";
                case Key.Subtract: return "-";
                case Key.Decimal: return ".";
                default: return "";
            }
        }
    }
}
