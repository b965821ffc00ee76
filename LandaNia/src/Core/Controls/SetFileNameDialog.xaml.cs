/*
 * Asks for a file or folder name through a SetFileNameDialogViewModel shown as the window's
 * content. The view model's confirm and cancel events close the window. Only confirm sets Result
 * to true and fills NewFileName with the typed name plus the extension. A window-procedure hook
 * added in the constructor re-activates the window when key messages arrive. The TargetType enum
 * carries per-value titles that InitTitle reads back by reflection.
 */
using System;
using System.Reflection;
using System.Windows.Controls;
using System.Windows;
using static Control.EnumManager;
using System.Windows.Interop;
using static System.IntPtr;
using System.Linq;
using LandaNia.Core.Helpers;

namespace LandaNia.Core.Controls
{
    using LandaNia.Core.ViewModels;

    /// <summary>
    /// Interaction logic for SetFileNameDialog.xaml
    /// </summary>
    public partial class SetFileNameDialog : Window
    {
        /// <summary>
        /// These are standard Win32 message ids handled by WndProc: a key press or typed character
        /// that reaches this window brings it back to the foreground.
        /// </summary>
        private const int WM_KEYDOWN = 0x0100;

        private const int WM_CHAR = 0x0102;

        private SetFileNameDialogViewModel _vm;

        /// <summary>
        /// Stays empty unless the confirm handler runs.
        /// </summary>
        public string NewFileName { get; private set; } = "";

        /// <summary>
        /// Stays false after cancel or the close button; only the confirm handler sets it to true.
        /// </summary>
        public bool Result { get; private set; }

        internal static Themes _theme { get; private set; }

        public SetFileNameDialog(SetFileNameDialogViewModel vm)
        {
            InitializeComponent();

            this._vm = vm;
            setFileName.Content = vm;

            vm.ClickedConfirm += (s, e) =>
            {
                // Directory targets use a marker extension that must not end up in the returned
                // name, so it is replaced with an empty string. For example, InputString "logs"
                // with that marker gives "logs", while "a" with ".csv" gives "a.csv".
                var ext = this._vm.Ext;

                if(ext == SetFileNameDialogViewModel.DIR_EXTENSION)
                {
                    ext = "";
                }

                this.NewFileName = this._vm.InputString + ext;

                // Result is set before Close, so a caller that reads it after the window closes
                // sees true.
                this.Result = true;
                this.Close();
            };
            vm.ClickedCancel += (s, e) =>
            {
                this.Close();
            };

            // EnsureHandle creates the native window before it is shown, so the hook can be
            // attached here in the constructor.
            var wih = new WindowInteropHelper(this);
            var source = HwndSource.FromHwnd(wih.EnsureHandle());
            source.AddHook(WndProc);
        }

        private void BtnClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// InitTitle
        /// </summary>
        /// <param name="title"></param>
        public void InitTitle(string title)
        {
            this.titleTxt.Text = title;
            this.Title = title;
        }

        /// <summary>
        /// InitTitle
        /// </summary>
        /// <param name="targetType"></param>
        public void InitTitle(TargetType targetType)
        {
            this.titleTxt.Text = GetTargetTitle(targetType);
            this.Title = GetTargetTitle(targetType);
        }

        /// <summary>
        /// GetTargetTitle
        /// </summary>
        /// <param name="targetType"></param>
        /// <returns></returns>
        public static string GetTargetTitle(TargetType targetType)
        {
            string title = null;
            // Enum values are public static fields of the enum type, so the field named by the
            // value's string holds its attributes. For example, TargetType.File finds the field
            // File and its "File Name" attribute.
            var memberInfo = targetType.GetType().GetField(targetType.ToString());
            foreach (var attr in memberInfo.GetCustomAttributesData())
            {
                if (attr.AttributeType == typeof(TargetTitleAttribute))
                {
                    
                    // The title is the attribute's first constructor argument. With no arguments,
                    // FirstOrDefault yields a default argument whose Value is null. With no
                    // TargetTitle attribute, title also stays null.
                    title = attr.ConstructorArguments?.ToList()?.FirstOrDefault().Value as string;

                    break;
                }
            }
            return title;
        }

        /// <summary>
        /// WndProc
        /// </summary>
        /// <param name="hwnd"></param>
        /// <param name="msg"></param>
        /// <param name="wParam"></param>
        /// <param name="lParam"></param>
        /// <param name="handled"></param>
        /// <returns></returns>
        private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref Boolean handled)
        {
            switch (msg)
            {
                case WM_KEYDOWN:
                case WM_CHAR:
                    Activate();
                    break;
            }

            // handled is left false and Zero is returned, so every message, key messages included,
            // still goes on to normal processing.
            return Zero;
        }

        private class TargetTitleAttribute : Attribute
        {
            public string Title { get; }

            public TargetTitleAttribute(string title)
            {
                this.Title = title;
            }
        }

        /// <summary>
        /// TargetType
        /// </summary>
        public enum TargetType
        {
            [TargetTitle("Folder Name")]
            Folder,

            [TargetTitle("File Name")]
            File,
        }
    }
}
