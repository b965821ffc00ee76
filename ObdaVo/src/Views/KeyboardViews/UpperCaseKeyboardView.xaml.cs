/*
 * Turns taps and clicks on an upper-case on-screen keyboard into edits on the hosting
 * SoftwareKeyboardMainWindow's KeyboardViewModel: typing a character, backspace, delete, clear,
 * done, or switching to the lower-case or Greek-alphabet layout. Most keys have two handlers. The
 * PreviewTouchUp handler acts right away and sets _hasTouched. The Click handler acts only when
 * that flag is clear and then clears it. As a result, a touch that WPF later promotes to a mouse
 * Click changes the text once, while a plain mouse click still works. The Done key also reports
 * its touch-up and left-mouse-up to the DataContext when it implements IKeyboardViewModel.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ObdaVo;
using ObdaVo.Core.Interfaces;

namespace ObdaVo.Views.KeyboardViews
{
    /// <summary>
    /// Interaction logic for UpperCaseKeyboardView.xaml
    /// </summary>
    public partial class UpperCaseKeyboardView : UserControl
    {
        /// <summary>
        /// Set by every PreviewTouchUp handler that gets past its null check, and cleared by every
        /// Click handler that does the same and by a genuine mouse press. While it is true, the
        /// next Click is treated as the echo of a touch that has already been handled.
        /// </summary>
        bool _hasTouched;

        public UpperCaseKeyboardView()
        {
            InitializeComponent();
            // A press of the mouse itself (not one promoted from a touch) clears a flag that no
            // promoted Click took, e.g. after a finger slid off the key.
            PreviewMouseDown += (s, e) => { if (e.StylusDevice == null) _hasTouched = false; };
        }

        /// <summary>
        /// Mouse path for a character key. With a touch, InputButton_PreviewTouchUp has already
        /// inserted the text, so this Click only resets the flag.
        /// </summary>
        private void InputButton_Click(object sender, RoutedEventArgs e)
        {
            if (!_hasTouched)
            {
                Button clickedButton = sender as Button;

                if (clickedButton == null)
                {
                    return;
                }


                // The view model is reached through the window that hosts the button, not through
                // DataContext. If the control sits in any other window type, the handler does
                // nothing.
                SoftwareKeyboardMainWindow w = System.Windows.Window.GetWindow(clickedButton) as SoftwareKeyboardMainWindow;

                if (w != null)
                {
                    // The key's CommandParameter, set in markup, is the text that gets inserted.
                    // For example, a key whose parameter is "Q" sends "Q" to InputText.
                    string txt = clickedButton.CommandParameter.ToString();

                    w.KeyboardViewModel.InputText(txt);
                }
            }

            // Runs whether or not the action was skipped, so only the one Click that follows a
            // touch is suppressed. The next mouse click acts normally.
            _hasTouched = false;
        }

        /// <summary>
        /// Same skip-after-touch pattern as InputButton_Click, calling BackSpaceText.
        /// </summary>
        private void BackSpaceButton_Click(object sender, RoutedEventArgs e)
        {
            if (!_hasTouched)
            {
                Button clickedButton = sender as Button;

                if (clickedButton == null)
                {
                    return;
                }


                SoftwareKeyboardMainWindow w = System.Windows.Window.GetWindow(clickedButton) as SoftwareKeyboardMainWindow;

                if (w != null)
                {
                    w.KeyboardViewModel.BackSpaceText();
                }
            }

            _hasTouched = false;
        }

        /// <summary>
        /// Same pattern, calling DeleteText.
        /// </summary>
        private void DeleteButton_Click(object sender, RoutedEventArgs e)
        {
            if (!_hasTouched)
            {
                Button clickedButton = sender as Button;

                if (clickedButton == null)
                {
                    return;
                }


                SoftwareKeyboardMainWindow w = System.Windows.Window.GetWindow(clickedButton) as SoftwareKeyboardMainWindow;

                if (w != null)
                {
                    w.KeyboardViewModel.DeleteText();
                }
            }

            _hasTouched = false;
        }

        /// <summary>
        /// Same pattern, calling ClearText.
        /// </summary>
        private void ClearButton_Click(object sender, RoutedEventArgs e)
        {
            if (!_hasTouched)
            {
                Button clickedButton = sender as Button;

                if (clickedButton == null)
                {
                    return;
                }


                SoftwareKeyboardMainWindow w = System.Windows.Window.GetWindow(clickedButton) as SoftwareKeyboardMainWindow;

                if (w != null)
                {
                    w.KeyboardViewModel.ClearText();
                }
            }

            _hasTouched = false;
        }

        /// <summary>
        /// Same pattern. It asks the view model to switch to the Greek-alphabet layout, so it is
        /// the view model, not this control, that swaps in another keyboard view.
        /// </summary>
        private void ChangeKeyboardToGreekAlphabetButton_Click(object sender, RoutedEventArgs e)
        {
            if (!_hasTouched)
            {
                Button clickedButton = sender as Button;

                if (clickedButton == null)
                {
                    return;
                }


                SoftwareKeyboardMainWindow w = System.Windows.Window.GetWindow(clickedButton) as SoftwareKeyboardMainWindow;

                if (w != null)
                {
                    w.KeyboardViewModel.ChangeKeyboard(EnumManager.KeyboardType.GreekAlphabet);
                }
            }

            _hasTouched = false;
        }

        /// <summary>
        /// Same pattern, switching to the lower-case layout.
        /// </summary>
        private void ChangeKeyboardToLowerCaseButton_Click(object sender, RoutedEventArgs e)
        {
            if (!_hasTouched)
            {
                Button clickedButton = sender as Button;

                if (clickedButton == null)
                {
                    return;
                }


                SoftwareKeyboardMainWindow w = System.Windows.Window.GetWindow(clickedButton) as SoftwareKeyboardMainWindow;

                if (w != null)
                {
                    w.KeyboardViewModel.ChangeKeyboard(EnumManager.KeyboardType.LowerCase);
                }
            }

            _hasTouched = false;
        }

        /// <summary>
        /// Mouse path for Done. The separate left-button-up notification to the DataContext is
        /// raised in DoneButton_PreviewMouseLeftButtonUp, not here.
        /// </summary>
        private void DoneButton_Click(object sender, RoutedEventArgs e)
        {

            if (!_hasTouched)
            {
                Button clickedButton = sender as Button;

                if (clickedButton == null)
                {
                    return;
                }


                SoftwareKeyboardMainWindow w = System.Windows.Window.GetWindow(clickedButton) as SoftwareKeyboardMainWindow;

                if (w != null)
                {
                    w.KeyboardViewModel.DoneText();
                }
            }

            _hasTouched = false;
        }

        /// <summary>
        /// Touch path. PreviewTouchUp is raised before WPF promotes the touch to mouse events and
        /// the resulting Click, so the action happens here first.
        /// </summary>
        private void BackSpaceButton_PreviewTouchUp(object sender, TouchEventArgs e)
        {
            Button clickedButton = sender as Button;

            if (clickedButton == null)
            {
                return;
            }


            SoftwareKeyboardMainWindow w = System.Windows.Window.GetWindow(clickedButton) as SoftwareKeyboardMainWindow;

            if (w != null)
            {
                w.KeyboardViewModel.BackSpaceText();
            }

            // Tells the Click that the promoted touch is about to raise that this key has already
            // been handled.
            _hasTouched = true;
        }

        private void DeleteButton_PreviewTouchUp(object sender, TouchEventArgs e)
        {
            Button clickedButton = sender as Button;

            if (clickedButton == null)
            {
                return;
            }


            SoftwareKeyboardMainWindow w = System.Windows.Window.GetWindow(clickedButton) as SoftwareKeyboardMainWindow;

            if (w != null)
            {
                w.KeyboardViewModel.DeleteText();
            }

            _hasTouched = true;
        }

        /// <summary>
        /// Touch path for Clear. It mirrors ClearButton_Click and arms the flag the same way.
        /// </summary>
        private void ClearButton_PreviewTouchUp(object sender, TouchEventArgs e)
        {
            Button clickedButton = sender as Button;

            if (clickedButton == null)
            {
                return;
            }


            SoftwareKeyboardMainWindow w = System.Windows.Window.GetWindow(clickedButton) as SoftwareKeyboardMainWindow;

            if (w != null)
            {
                w.KeyboardViewModel.ClearText();
            }

            _hasTouched = true;
        }

        /// <summary>
        /// Touch path for the Greek-alphabet switch. The layout change is requested here, before
        /// the promoted Click arrives.
        /// </summary>
        private void ChangeKeyboardToGreekAlphabetButton_PreviewTouchUp(object sender, TouchEventArgs e)
        {
            Button clickedButton = sender as Button;

            if (clickedButton == null)
            {
                return;
            }


            SoftwareKeyboardMainWindow w = System.Windows.Window.GetWindow(clickedButton) as SoftwareKeyboardMainWindow;

            if (w != null)
            {
                w.KeyboardViewModel.ChangeKeyboard(EnumManager.KeyboardType.GreekAlphabet);
            }

            _hasTouched = true;
        }

        private void ChangeKeyboardToLowerCaseButton_PreviewTouchUp(object sender, TouchEventArgs e)
        {
            Button clickedButton = sender as Button;

            if (clickedButton == null)
            {
                return;
            }


            SoftwareKeyboardMainWindow w = System.Windows.Window.GetWindow(clickedButton) as SoftwareKeyboardMainWindow;

            if (w != null)
            {
                w.KeyboardViewModel.ChangeKeyboard(EnumManager.KeyboardType.LowerCase);
            }

            _hasTouched = true;
        }

        /// <summary>
        /// Touch path for Done. It finishes the text through the window's view model in the same
        /// way as the Click path.
        /// </summary>
        private void DoneButton_PreviewTouchUp(object sender, TouchEventArgs e)
        {
            Button clickedButton = sender as Button;

            if (clickedButton == null)
            {
                return;
            }


            SoftwareKeyboardMainWindow w = System.Windows.Window.GetWindow(clickedButton) as SoftwareKeyboardMainWindow;

            if (w != null)
            {
                w.KeyboardViewModel.DoneText();
            }

            _hasTouched = true;

            // After finishing the text, it also notifies the DataContext, if that object
            // implements IKeyboardViewModel. This object is looked up separately from the window's
            // KeyboardViewModel used above.
            if (DataContext != null)
            {
                IKeyboardViewModel vm = DataContext as IKeyboardViewModel;
                if (vm != null)
                {
                    vm.RaiseDoneButtonTouchUp(this, e);
                }
            }
        }

        /// <summary>
        /// Raised on left-button release over Done, whether or not a Click follows. It reports the
        /// release to the DataContext view model and does not read or change _hasTouched.
        /// </summary>
        private void DoneButton_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (DataContext != null)
            {
                IKeyboardViewModel vm = DataContext as IKeyboardViewModel;
                if (vm != null)
                {
                    vm.RaiseDoneButtonLeftMouseUp(this, e);
                }
            }
        }

        /// <summary>
        /// Touch path for character keys. It reads the same CommandParameter as InputButton_Click,
        /// so a tap and a click on one key insert the same text.
        /// </summary>
        private void InputButton_PreviewTouchUp(object sender, TouchEventArgs e)
        {
            Button clickedButton = sender as Button;

            if (clickedButton == null)
            {
                return;
            }


            SoftwareKeyboardMainWindow w = System.Windows.Window.GetWindow(clickedButton) as SoftwareKeyboardMainWindow;

            if (w != null)
            {
                string txt = clickedButton.CommandParameter.ToString();

                w.KeyboardViewModel.InputText(txt);
            }

            // Set after the text is inserted, so the Click promoted from this tap finds the flag
            // raised and does not insert the character a second time.
            _hasTouched = true;
        }
    }
}
