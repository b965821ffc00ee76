/*
 * Turns presses on the keys of a lower-case on-screen keyboard into calls on the view model of the
 * SoftwareKeyboardMainWindow that hosts it. A key can type its CommandParameter text, backspace,
 * delete, clear, finish with Done, or switch to the Greek or upper-case layout. Each key has a
 * Click handler for the mouse and a PreviewTouchUp handler for touch. The touch handler acts first
 * and sets _hasTouched, so the Click that follows from the same touch does nothing. The Done key
 * also passes its touch-up and left-mouse-up events to the IKeyboardViewModel found in
 * DataContext.
 */
using ObdaVo.Core.Interfaces;
using System.Windows.Controls;
using System.Windows.Input;
using static ObdaVo.EnumManager;

namespace ObdaVo.Views.KeyboardViews
{
    /// <summary>
    /// Interaction logic for LowerCaseKeyboardView.xaml
    /// </summary>
    public partial class LowerCaseKeyboardView : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Set by every PreviewTouchUp handler after it has already acted, and cleared by every
        /// Click handler. The Click that WPF promotes from the same touch then sees true and does
        /// nothing, so each key fires once. A mouse press of its own clears a flag that no
        /// promoted click took.
        /// </summary>
        private bool _hasTouched;

        public LowerCaseKeyboardView()
        {
            InitializeComponent();
            // A press of the mouse itself (not one promoted from a touch) clears a flag that no
            // promoted Click took, e.g. after a finger slid off the key.
            PreviewMouseDown += (s, e) => { if (e.StylusDevice == null) _hasTouched = false; };
        }

        /// <summary>
        /// Types the key's text unless a touch handler has already handled this press. The same
        /// handler serves every character key, and the key tells which text to send through its
        /// CommandParameter.
        /// </summary>
        private void InputButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (!_hasTouched)
            {
                Button btn = sender as Button;
                if (btn == null)
                    return;

                // The view model is found through the window that contains the button, not through
                // DataContext. If the control sits in any other kind of window, the press is
                // dropped.
                var window = System.Windows.Window.GetWindow(btn) as SoftwareKeyboardMainWindow;
                if(window!=null)
                {
                    // The text sent is the string form of the parameter, so a key whose
                    // CommandParameter is "a" passes "a" to InputText.
                    var input = btn.CommandParameter.ToString();
                    window.KeyboardViewModel.InputText(input);
                }
            }
            // The flag is reset whether or not this Click was skipped, so only the single Click
            // that follows a touch is swallowed.
            _hasTouched = false;
        }

        /// <summary>
        /// Calls BackSpaceText on a mouse click and uses the same skip-and-reset pattern as
        /// InputButton_Click.
        /// </summary>
        private void BackSpaceButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (!_hasTouched)
            {
                Button btn = sender as Button;
                if (btn == null)
                    return;

                var window = System.Windows.Window.GetWindow(btn) as SoftwareKeyboardMainWindow;
                if (window != null)
                {
                    window.KeyboardViewModel.BackSpaceText();
                }
            }
            _hasTouched = false;
        }

        /// <summary>
        /// Calls DeleteText on a mouse click, with the same skip-and-reset pattern.
        /// </summary>
        private void DeleteButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (!_hasTouched)
            {
                Button btn = sender as Button;
                if (btn == null)
                    return;

                var window = System.Windows.Window.GetWindow(btn) as SoftwareKeyboardMainWindow;
                if (window != null)
                {
                    window.KeyboardViewModel.DeleteText();
                }
            }
            _hasTouched = false;
        }

        /// <summary>
        /// Calls ClearText on a mouse click, with the same skip-and-reset pattern.
        /// </summary>
        private void ClearButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (!_hasTouched)
            {
                Button btn = sender as Button;
                if (btn == null)
                    return;

                var window = System.Windows.Window.GetWindow(btn) as SoftwareKeyboardMainWindow;
                if (window != null)
                {
                    window.KeyboardViewModel.ClearText();
                }
            }
            _hasTouched = false;
        }

        /// <summary>
        /// Asks the view model to show the Greek layout. This view does not swap itself out; it
        /// only passes the KeyboardType on.
        /// </summary>
        private void ChangeKeyboardToGreekAlphabetButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (!_hasTouched)
            {
                Button btn = sender as Button;
                if (btn == null)
                    return;

                var window = System.Windows.Window.GetWindow(btn) as SoftwareKeyboardMainWindow;
                if (window != null)
                {
                    window.KeyboardViewModel.ChangeKeyboard(KeyboardType.GreekAlphabet);
                }
            }
            _hasTouched = false;
        }

        /// <summary>
        /// Asks the view model to show the upper-case layout through ChangeKeyboard.
        /// </summary>
        private void ChangeKeyboardToUpperCaseButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (!_hasTouched)
            {
                Button btn = sender as Button;
                if (btn == null)
                    return;

                var window = System.Windows.Window.GetWindow(btn) as SoftwareKeyboardMainWindow;
                if (window != null)
                {
                    window.KeyboardViewModel.ChangeKeyboard(KeyboardType.UpperCase);
                }
            }
            _hasTouched = false;
        }

        /// <summary>
        /// Calls DoneText on a mouse click. The Done-button event for the mouse is raised in
        /// DoneButton_PreviewMouseLeftButtonUp, not here.
        /// </summary>
        private void DoneButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (!_hasTouched)
            {
                Button btn = sender as Button;
                if (btn == null)
                    return;

                var window = System.Windows.Window.GetWindow(btn) as SoftwareKeyboardMainWindow;
                if (window != null)
                    window.KeyboardViewModel.DoneText();
            }
            _hasTouched = false;
        }

        /// <summary>
        /// Touch handlers act on touch-up, before WPF promotes the touch to a Click. Each one then
        /// sets the flag that the Click handlers check.
        /// </summary>
        private void BackSpaceButton_PreviewTouchUp(object sender, System.Windows.Input.TouchEventArgs e)
        {
            Button btn = sender as Button;
            if (btn == null)
                return;

            var window = System.Windows.Window.GetWindow(btn) as SoftwareKeyboardMainWindow;
            if (window != null)
                window.KeyboardViewModel.BackSpaceText();

            // Set last, after the action, so that the promoted Click sees it and skips the action.
            _hasTouched = true;
        }

        private void DeleteButton_PreviewTouchUp(object sender, System.Windows.Input.TouchEventArgs e)
        {
            Button btn = sender as Button;
            if (btn == null)
                return;

            var window = System.Windows.Window.GetWindow(btn) as SoftwareKeyboardMainWindow;
            if (window != null)
                window.KeyboardViewModel.DeleteText();

            _hasTouched = true;
        }

        private void ClearButton_PreviewTouchUp(object sender, System.Windows.Input.TouchEventArgs e)
        {
            Button btn = sender as Button;
            if (btn == null)
                return;

            var window = System.Windows.Window.GetWindow(btn) as SoftwareKeyboardMainWindow;
            if (window != null)
                window.KeyboardViewModel.ClearText();

            _hasTouched = true;
        }

        private void ChangeKeyboardToGreekAlphabetButton_PreviewTouchUp(object sender, System.Windows.Input.TouchEventArgs e)
        {
            Button btn = sender as Button;
            if (btn == null)
                return;

            var window = System.Windows.Window.GetWindow(btn) as SoftwareKeyboardMainWindow;
            if (window != null)
            {
                window.KeyboardViewModel.ChangeKeyboard(KeyboardType.GreekAlphabet);
            }

            _hasTouched = true;
        }

        private void ChangeKeyboardToUpperCaseButton_PreviewTouchUp(object sender, System.Windows.Input.TouchEventArgs e)
        {
            Button btn = sender as Button;
            if (btn == null)
                return;

            var window = System.Windows.Window.GetWindow(btn) as SoftwareKeyboardMainWindow;
            if (window != null)
            {
                window.KeyboardViewModel.ChangeKeyboard(KeyboardType.UpperCase);
            }

            _hasTouched = true;
        }

        /// <summary>
        /// After DoneText runs, the Done key also reports the touch to whichever IKeyboardViewModel
        /// is bound as DataContext.
        /// </summary>
        private void DoneButton_PreviewTouchUp(object sender, System.Windows.Input.TouchEventArgs e)
        {
            Button btn = sender as Button;
            if (btn == null)
                return;

            var window = System.Windows.Window.GetWindow(btn) as SoftwareKeyboardMainWindow;
            if (window != null)
                window.KeyboardViewModel.DoneText();

            _hasTouched = true;

            // DataContext can be unset or hold some other type; in both cases the event is not
            // raised.
            if (DataContext != null)
            {
                var vm = DataContext as IKeyboardViewModel;
                if (vm != null)
                {
                    // Passes this control and the original touch arguments, so a subscriber can
                    // tell which view and which touch ended the input.
                    vm.RaiseDoneButtonTouchUp(this, e);
                }
            }
        }

        /// <summary>
        /// Raises the mouse-up event for Done on every left-button release over the key. Unlike the
        /// Click handlers, it does not check _hasTouched, and it does not call DoneText itself.
        /// </summary>
        private void DoneButton_PreviewMouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (DataContext != null)
            {
                var vm = DataContext as IKeyboardViewModel;
                if (vm != null)
                {
                    vm.RaiseDoneButtonLeftMouseUp(this, e);
                }
            }
        }

        /// <summary>
        /// The touch counterpart of InputButton_Click: it sends the key's CommandParameter text to
        /// InputText, then marks the press as handled.
        /// </summary>
        private void InputButton_PreviewTouchUp(object sender, TouchEventArgs e)
        {
            Button btn = sender as Button;
            if (btn == null)
                return;

            var window = System.Windows.Window.GetWindow(btn) as SoftwareKeyboardMainWindow;
            if (window != null)
            {
                var input = btn.CommandParameter.ToString();
                window.KeyboardViewModel.InputText(input);
            }

            _hasTouched = true;
        }
    }
}
