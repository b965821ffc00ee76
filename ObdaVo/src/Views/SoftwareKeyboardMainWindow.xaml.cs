/*
 * Hosts the software keyboard in its own window, creating its view model and making it the
 * keyboard view's data context. Callers prepare it through the Init methods and then call
 * ShowSoftwareKeyboard, which disables the parent and subscribes a self-removing close handler.
 * The close button and the view model's KeyboardDone both raise CloseEvent to run that handler. A
 * Win32 message hook brings the window forward on key input, and arrow keys move the key
 * selection.
 */
namespace ObdaVo.Views
{
    using Control;
    using ObdaVo.Core.EventArgs;
    using ObdaVo.ViewModels;
    using System;
    using System.Windows;
    using System.Windows.Input;
    using System.Windows.Interop;

    public partial class SoftwareKeyboardMainWindow : Window
    {
        /// <summary>
        /// Standard Win32 message identifiers checked by WndProc.
        /// </summary>
        public const int WM_KEYDOWN = 0x0100;
        public const int WM_KEYUP = 0x0101;
        public const int WM_CHAR = 0x0102;

        /// <summary>
        /// Kept in a field so the handler can unsubscribe itself when it runs.
        /// </summary>
        private EventHandler<EventArgs> _closeEventHandler;

        /// <summary>
        /// Static, so every instance of this window shares it.
        /// </summary>
        internal static Control.EnumManager.Themes Theme { get; private set; }

        public SoftwareKeyboardViewModel KeyboardViewModel { get; }

        public event EventHandler<EventArgs> CloseEvent;

        public bool Result { get; private set; }

        public SoftwareKeyboardMainWindow()
        {
            InitializeComponent();

            // Setting KeyboardViewModel. KeyboardDataContext.
            this.KeyboardViewModel = new SoftwareKeyboardViewModel();
            this.keyboardView.DataContext = this.KeyboardViewModel;

            // Keyboard event registration
            this.Title = "KeyBoard";
            // EnsureHandle creates the native window before it is shown, so the hook can be
            // attached in the constructor.
            HwndSource source = HwndSource.FromHwnd(new WindowInteropHelper(this).EnsureHandle());
            source.AddHook(WndProc);

            this.KeyboardViewModel.KeyboardDone += (s, e) =>
            {
                // Only this path sets Result, so closing through the button leaves it false.
                Result = true;
                CloseEvent?.Invoke(this, new EventArgs());
            };
        }

        public void ShowSoftwareKeyboard(Window parentWindow, bool isInputFileName, Action closeAction)
        {
            this.Owner = parentWindow;
            this.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            // Blocks mouse and touch input to the parent until the close handler restores it.
            parentWindow.IsHitTestVisible = false;

            this.KeyboardViewModel.IsInputFileName = isInputFileName;

            this._closeEventHandler = (s, e) =>
            {
                closeAction?.Invoke();
                this.Owner.IsHitTestVisible = true;
                // Removing itself stops a later CloseEvent from running closeAction again.
                this.CloseEvent -= this._closeEventHandler;
                this.Close();
            };

            this.CloseEvent += this._closeEventHandler;

            this.Show();
            this.Activate();
        }

        public Control.EnumManager.Themes GetTheme()
        {
            return Theme;
        }
        
        public void InitTheme(Control.EnumManager.Themes theme)
        {
            // Theme is assigned only when this method applies a change, so GetTheme returns the
            // last theme applied here rather than asking ThemeManager.
            if (ThemeManager.GetTheme() != theme)
            {
                ThemeManager.InitTheme(theme);
                Theme = theme;
            }
        }

        public void InitText(string text)
        {
            this.KeyboardViewModel.DisplayText = text;
        }

        public void InitExtension(string ext)
        {
            this.KeyboardViewModel.ExtensionText = ext;
        }

        public void InitMaxLength(int maxLength)
        {
            this.KeyboardViewModel.SetMaxLength(maxLength);
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            base.OnPreviewKeyDown(e);

            if (this.KeyboardViewModel == null)
            {
                return;
            }

            if (e.Key == Key.Up)
            {
                this.KeyboardViewModel.KeyToUp();
                // Marking it handled stops the tunnelling preview event before it reaches elements
                // inside the window.
                e.Handled = true;
            }
            else if (e.Key == Key.Down)
            {
                this.KeyboardViewModel.KeyToDown();
                e.Handled = true;
            }
            else if (e.Key == Key.Left)
            {
                this.KeyboardViewModel.KeyToLeft();
                e.Handled = true;
            }
            else if (e.Key == Key.Right)
            {
                this.KeyboardViewModel.KeyToRight();
                e.Handled = true;
            }
        }

        #region EventHandlers

        private void BtnClose_Click(object sender, RoutedEventArgs e)
        {
            this.CloseEvent?.Invoke(this, new EventArgs());
        }

        private void BtnClose_TouchUp(object sender, TouchEventArgs e)
        {
            this.CloseEvent?.Invoke(this, new EventArgs());
        }

        private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            if (msg == WM_KEYDOWN || msg == WM_CHAR)
            {
                // Brings the keyboard to the foreground on key or character messages. It leaves
                // handled false and returns zero, so the message is still processed normally.
                this.Activate();
            }
            return IntPtr.Zero;
        }

        #endregion EventHandlers
    }
}
