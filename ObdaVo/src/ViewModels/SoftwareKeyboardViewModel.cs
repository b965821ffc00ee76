/*
 * Holds the text typed on the software keyboard, the TextBox showing it, the current layout view
 * model and the highlighted key. Commands from the view call the editing methods, which change
 * DisplayText, move the TextBox caret through SelectionStart, highlight the key matching the
 * action with SetCurrentKey, and refocus the box. Moving the caret right past the end pads the
 * text with spaces; DisplayTextActualLength ignores them and DoneText trims them before raising
 * KeyboardDone. BindDisplayTextBoxCommand has to run before ChangeKeyboard, BackSpaceText,
 * DeleteText or InputText, because these use the bound TextBox without a null check.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using ObdaVo.Core;
using ObdaVo.Core.EventArgs;
using ObdaVo.Core.Interfaces;
using ObdaVo.Models;
using ObdaVo.Views;
using Prism.Commands;
using Prism.Mvvm;

namespace ObdaVo.ViewModels
{
    public class SoftwareKeyboardViewModel : BindableBase
    {
        private TextBox _displayTextBox;
        private TextBox _extensionTextBox;
        private string _displayText = string.Empty;
        private string _extensionText;
        private string _key;
        private Cursor _currentKey;
        private bool _isInputFileName;
        private int _maxLength = 100;
        private EnumManager.KeyboardType _keyboard;

        public string DisplayText
        {
            get { return _displayText; }
            set
            {
                // Longer text is cut, not rejected: with MaxLength 5, assigning "abcdefg" stores
                // "abcde". Text that InputText inserts near the limit can therefore be lost.
                if (value.Length > MaxLength)
                {
                    value = value.Substring(0, MaxLength);
                }

                SetProperty(ref _displayText, value);

                if (value != null)
                {
                    FocusDisplayText();
                }
            }
        }

        public int MaxLength
        {
            get { return _maxLength; }
            set { SetProperty(ref _maxLength, value); }
        }

        public string ExtensionText
        {
            get { return _extensionText; }
            set { SetProperty(ref _extensionText, value); }
        }

        public string Key
        {
            get { return _key; }
            private set { SetProperty(ref _key, value); }
        }

        /// <summary>
        /// Only Key raises a change notification, since the Cursor is stored silently. Views follow
        /// the highlight through Key.
        /// </summary>
        public Cursor CurrentKey
        {
            get { return _currentKey; }
            set
            {
                _currentKey = value;
                Key = value.Key;
            }
        }

        public int DisplayTextActualLength
        {
            get { return GetTextActualLength(_displayText); }
        }

        public int CurrentKeyX { get; private set; } 

        public int CurrentKeyY { get; private set; } = 1;

        /// <summary>
        /// The Keyboard setter copies this onto each new layout, so the flag survives switching.
        /// </summary>
        public bool IsInputFileName
        {
            get { return _isInputFileName; }
            set
            {
                _isInputFileName = value;
                CurrentKeyboardViewModel.IsInputFileName = value;
            }
        }

        public EnumManager.KeyboardType Keyboard
        {
            get { return _keyboard; }
            set
            {
                // The old layout's handlers are removed before it is replaced, so a discarded
                // instance stops forwarding done-button events here.
                if (CurrentKeyboardViewModel != null)
                {
                    CurrentKeyboardViewModel.DoneButtonLeftMouseUp -= CurrentKeyboardViewModel_DoneButtonLeftMouseUp;
                    CurrentKeyboardViewModel.DoneButtonTouchUp -= CurrentKeyboardViewModel_DoneButtonTouchUp;
                }

                SetProperty(ref _keyboard, value);
                // A new layout instance is created on every assignment, even when SetProperty
                // finds the value unchanged. Its Cursors are new objects, so CurrentKey still
                // points into the old layout until reassigned, as ChangeKeyboard and the
                // constructor do. The type must have a public parameterless constructor and
                // implement IKeyboardViewModel, or creation or the cast throws.
                var type = EnumManager.GetKeyboardViewModelType(value);
                CurrentKeyboardViewModel = (IKeyboardViewModel)Activator.CreateInstance(type);
                CurrentKeyboardViewModel.DoneButtonLeftMouseUp += CurrentKeyboardViewModel_DoneButtonLeftMouseUp;
                CurrentKeyboardViewModel.DoneButtonTouchUp += CurrentKeyboardViewModel_DoneButtonTouchUp;
                CurrentKeyboardViewModel.IsInputFileName = _isInputFileName;

                // CurrentKeyboardViewModel has a plain private setter, so its change is announced
                // here, after the events and flag are wired.
                RaisePropertyChanged(nameof(CurrentKeyboardViewModel));
            }
        }

        public IKeyboardViewModel CurrentKeyboardViewModel { get; private set; }

        public DelegateCommand<SoftwareKeyboardMainWindow> CloseCommand { get; }

        public DelegateCommand<TextBox> BindDisplayTextBoxCommand { get; }

        public DelegateCommand<TextBox> BindExtensionTextBoxCommand { get; }

        public DelegateCommand StartToLeftCommand { get; }

        public DelegateCommand StartToRightCommand { get; }

        public DelegateCommand ChangeKeyboardToUpperCaseCommand { get; }

        public DelegateCommand ChangeKeyboardToLowerCaseCommand { get; }

        public DelegateCommand ChangeKeyboardToGreekAlphabetCommand { get; }

        public DelegateCommand ClearCommand { get; }

        public DelegateCommand BackSpaceCommand { get; }

        public DelegateCommand DeleteCommand { get; }

        public DelegateCommand<object> InputCommand { get; }

        public DelegateCommand DoneCommand { get; }

        internal event EventHandler<KeyboardDoneEventArgs> KeyboardDone;

        internal event EventHandler<KeyboardCancelEventArgs> KeyboardCancel;

        internal event EventHandler<EventArgs> DoneButtonLeftMouseUp;

        internal event EventHandler<EventArgs> DoneButtonTouchUp;

        public SoftwareKeyboardViewModel()
        {
            // This must come first: it creates CurrentKeyboardViewModel, whose DefaultKey the
            // constructor's last line reads.
            Keyboard = EnumManager.KeyboardType.LowerCase;

            CloseCommand = new DelegateCommand<SoftwareKeyboardMainWindow>(w =>
            {
                // The window is hidden, not closed. It stays in Application.Current.Windows with
                // its DataContext, so GetMainViewModel can still find this instance.
                w.Visibility = System.Windows.Visibility.Hidden;
            });

            BindDisplayTextBoxCommand = new DelegateCommand<TextBox>(txt =>
            {
                _displayTextBox = txt;
                if (_displayTextBox != null && _displayTextBox.Text != null)
                {
                    _displayTextBox.SelectionStart = _displayTextBox.Text.Length;
                }

                FocusDisplayText();
            });

            BindExtensionTextBoxCommand = new DelegateCommand<TextBox>((txt =>
            {
                _extensionTextBox = txt;
            }));

            StartToLeftCommand = new DelegateCommand(() =>
            {
                StartToLeft();
            });

            StartToRightCommand = new DelegateCommand(() =>
            {
                StartToRight();
            });

            ChangeKeyboardToUpperCaseCommand = new DelegateCommand(() =>
            {
                ChangeKeyboard(EnumManager.KeyboardType.UpperCase);
            });

            ChangeKeyboardToLowerCaseCommand = new DelegateCommand(() =>
            {
                ChangeKeyboard(EnumManager.KeyboardType.LowerCase);
            });

            ChangeKeyboardToGreekAlphabetCommand = new DelegateCommand(() =>
            {
                ChangeKeyboard(EnumManager.KeyboardType.GreekAlphabet);
            });

            ClearCommand = new DelegateCommand(() =>
            {
                ClearText();
            });

            BackSpaceCommand = new DelegateCommand(() =>
            {
                BackSpaceText();
            });

            DeleteCommand = new DelegateCommand(() =>
            {
                DeleteText();
            });

            InputCommand = new DelegateCommand<object>(input =>
            {
                // input.ToString() throws if the command parameter is null; the null check inside
                // InputText only covers a null string result.
                // Key follows the cursor SetCurrentKey chose inside InputText ("Space" for " ").
                InputText(input.ToString());
            });

            DoneCommand = new DelegateCommand(() =>
            {
                DoneText();
            });

            CurrentKey = CurrentKeyboardViewModel.DefaultKey;
        }

        public void SetCurrentKey(string key)
        {
            // Matches on the Cursor's key text, not the dictionary key, so "BackSpace" finds one
            // of the duplicate BackSpace cells. When no Cursor has that text, the highlight stays
            // where it was.
            var nextKey = CurrentKeyboardViewModel.Cursors.Values.FirstOrDefault(c => c.Key == key);
            if (nextKey != null)
            {
                CurrentKey = nextKey;
            }
        }

        public void StartToRight()
        {
            if (_displayTextBox != null)
            {
                // With text "ab" and the caret at 2, the text becomes "ab " and the caret moves to
                // 3. Inside the text the caret only moves.
                var currentPosition = _displayTextBox.SelectionStart;
                if (currentPosition >= _displayText.Length)
                {
                    DisplayText += " ";
                }
                _displayTextBox.SelectionStart = currentPosition + 1;
                SetCurrentKey("Right");
            }

            FocusDisplayText();
        }

        public void StartToLeft()
        {
            if (_displayTextBox != null)
            {
                var currentPosition = _displayTextBox.SelectionStart;
                if (currentPosition > 0)
                {
                    var actualLength = DisplayTextActualLength;
                    // Past the last non-space character, every remaining character is a padding
                    // space, so the last one is dropped: "ab  " with the caret at 4 becomes "ab "
                    // with the caret at 3. Writing the field directly skips the setter's MaxLength
                    // cut, so the change is raised by hand.
                    if (currentPosition > actualLength)
                    {
                        _displayText = _displayText.Remove(_displayText.Length - 1);
                        RaisePropertyChanged(nameof(DisplayText));
                    }

                    _displayTextBox.SelectionStart = currentPosition - 1;
                }
                SetCurrentKey("Left");
            }

            FocusDisplayText();
        }

        public void DoneText()
        {
            // Only trailing spaces go: "  a b  " is reported as "  a b". The trimmed text is
            // stored back before KeyboardDone fires.
            var args = new KeyboardDoneEventArgs();
            // The spaces that moving the caret past the end padded on are not part of the text.
            DisplayText = DisplayText.Substring(0, DisplayTextActualLength);
            args.InputText = DisplayText;
            OnKeyboardDone(args);
        }

        // メインウィンドウのVMを取得する
        public static SoftwareKeyboardViewModel GetMainViewModel()
        {
            // Returns null when no SoftwareKeyboardMainWindow is open or its DataContext is
            // another type.
            var window = System.Windows.Application.Current.Windows.OfType<SoftwareKeyboardMainWindow>().FirstOrDefault();
            return window?.DataContext as SoftwareKeyboardViewModel;
        }

        public void ChangeKeyboard(EnumManager.KeyboardType keyboard)
        {
            // The caret position is captured before the layout is replaced and written back
            // afterwards. The highlight is reset because the old Cursors belong to the discarded
            // layout.
            var currentPosition = _displayTextBox.SelectionStart;

            Keyboard = keyboard;

            _displayTextBox.SelectionStart = currentPosition;
            CurrentKey = CurrentKeyboardViewModel.DefaultKey;

            FocusDisplayText();
        }

        public void BackSpaceText()
        {
            if (_displayText != null)
            {
                var length = _displayText.Length;
                if (length > 0)
                {
                    var actualLength = DisplayTextActualLength;
                    // Removes the character left of the caret: "abc" with the caret at 2 becomes
                    // "ac" with the caret at 1. At caret 0 nothing is removed, but the BackSpace
                    // highlight still moves.
                    var selectionStart = _displayTextBox.SelectionStart;
                    // 表示文字列の長さが1以上の時に
                    if (selectionStart > 0 && length >= actualLength)
                    {
                        DisplayText = _displayText.Remove(selectionStart - 1, 1);
                        _displayTextBox.SelectionStart = selectionStart - 1;
                    }
                }
                SetCurrentKey("BackSpace");
            }

            FocusDisplayText();
        }

        public void ClearText()
        {
            if (_displayText != null)
            {
                DisplayText = string.Empty;
            }

            // The highlight moves even when the text is null.
            SetCurrentKey("Clear");

            FocusDisplayText();
        }

        public void DeleteText()
        {
            if (_displayText != null)
            {
                var length = _displayText.Length;
                if (length > 0)
                {
                    var actualLength = DisplayTextActualLength;
                    // Removes the character right of the caret and keeps the caret in place: "abc"
                    // with the caret at 1 becomes "ac", caret still 1. At the end of the text
                    // nothing is removed.
                    var selectionStart = _displayTextBox.SelectionStart;
                    if (selectionStart < length && length >= actualLength)
                    {
                        DisplayText = _displayText.Remove(selectionStart, 1);
                        _displayTextBox.SelectionStart = selectionStart;
                    }
                }
                SetCurrentKey("Delete");
            }

            FocusDisplayText();
        }

        public void InputText(string input)
        {
            if (input == null)
            {
                return;
            }

            var inputLen = input.Length;
            var currentPosition = _displayTextBox.SelectionStart;
            // Inserts at the caret and advances the caret by the input's full length: "ac", caret
            // 1, input "b" gives "abc", caret 2.
            DisplayText = _displayText.Insert(currentPosition, input);

            _displayTextBox.SelectionStart = currentPosition + inputLen;

            // In the Greek layout the space cells carry the text "Space", so " " is looked up
            // under that name. Other input is looked up by the typed text itself.
            if (input != " ")
            {
                SetCurrentKey(input);
            }
            else
            {
                SetCurrentKey("Space");
            }

            FocusDisplayText();
        }

        public void FocusDisplayText()
        {
            // Before a TextBox is bound, this does nothing.
            _displayTextBox?.Focus();
        }

        public void KeyToDown()
        {
            // Follows the links the layout set with SetNextKeys. These four movement methods
            // change only the highlight, never the text.
            CurrentKey = CurrentKey.Down;
        }

        public void KeyToUp()
        {
            CurrentKey = CurrentKey.Up;
        }

        public void KeyToLeft()
        {
            CurrentKey = CurrentKey.Left;
        }

        public void KeyToRight()
        {
            CurrentKey = CurrentKey.Right;
        }

        private void CurrentKeyboardViewModel_DoneButtonTouchUp(object sender, EventArgs e)
        {
            // Forwards with the original sender, so listeners here need not track layout switches.
            DoneButtonTouchUp?.Invoke(sender, e);
        }

        private void CurrentKeyboardViewModel_DoneButtonLeftMouseUp(object sender, EventArgs e)
        {
            DoneButtonLeftMouseUp?.Invoke(sender, e);
        }

        protected internal virtual void OnKeyboardDone(KeyboardDoneEventArgs e)
        {
            // The sender is this view model, not the layout or button.
            KeyboardDone?.Invoke(this, e);
        }

        protected internal virtual void OnKeyboardCancel(KeyboardCancelEventArgs e)
        {
            KeyboardCancel?.Invoke(this, e);
        }

        private int GetTextActualLength(string str)
        {
            var actualLength = 0;

            if (str == null)
            {
                return actualLength;
            }

            var chars = str.ToList();
            // Scans from the end for the last character other than ' ' and returns its index plus
            // one: "ab  " gives 2, and "   " or null give 0. Only the space character counts as
            // padding.
            for (var i = chars.Count - 1; i >= 0; i--)
            {
                if (chars[i] != ' ')
                {
                    actualLength = i + 1;
                    break;
                }
            }

            return actualLength;
        }

        public void SetMaxLength(int length)
        {
            // Text already stored is not cut until the next assignment to DisplayText.
            MaxLength = length;
        }
    }
}
