using System;
using System.Windows;
using System.Windows.Interop;
using LandaNia;
using ObdaVo.Views;

namespace HostExample
{
    /// <summary>
    /// Does what the instrument's firmware does with the file dialogs: creates them for its
    /// window, registers the save and load types, shows them on request, and reads back what the
    /// user chose when it is told of a save or a load.
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>The message the dialogs send to the host window (wParam: 1 save, 2 load, 5 closed).</summary>
        private const int WM_FILE_DIALOG = 0x8006;

        private readonly APIManager _api = new APIManager();

        public MainWindow()
        {
            InitializeComponent();
            SourceInitialized += MainWindow_SourceInitialized;
        }

        private void MainWindow_SourceInitialized(object sender, EventArgs e)
        {
            IntPtr handle = new WindowInteropHelper(this).Handle;
            HwndSource.FromHwnd(handle).AddHook(WndProc);

            _api.CreateFileDialog(handle.ToInt32());
            _api.SetMeasArea(1, 1200, 1650);
            foreach (var type in new[] { EnumManager.FileType.FILE_TRACE, EnumManager.FileType.FILE_DATA, EnumManager.FileType.FILE_GRAPHICS })
            {
                _api.AddItemType(type, EnumManager.FileDialogType.FILE_SAVE);
            }
            foreach (var type in new[] { EnumManager.FileType.FILE_TRACE, EnumManager.FileType.FILE_ALL })
            {
                _api.AddItemType(type, EnumManager.FileDialogType.FILE_LOAD);
            }

            // The host writes the file itself, with what the user chose.
            _api.ExeSave += (s, args) => Log($"Save {(EnumManager.FileType)_api.GetSaveType()}: {_api.GetFolder(EnumManager.FileDialogType.FILE_SAVE)} | {_api.GetFileName(EnumManager.FileDialogType.FILE_SAVE)}");
            _api.DialogClosing += (manager, window) => Log($"Closed: {window.Title}");
        }

        private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            if (msg == WM_FILE_DIALOG && wParam.ToInt32() == 2)
            {
                Log($"Load {(EnumManager.FileType)_api.GetLoadType()}: {_api.GetFolder(EnumManager.FileDialogType.FILE_LOAD)} | {_api.GetFileName(EnumManager.FileDialogType.FILE_LOAD)}");
            }
            return IntPtr.Zero;
        }

        private void Save_Click(object sender, RoutedEventArgs e) => _api.ShowDialog(EnumManager.FileDialogType.FILE_SAVE, true);

        private void Load_Click(object sender, RoutedEventArgs e) => _api.ShowDialog(EnumManager.FileDialogType.FILE_LOAD, true);

        private void Files_Click(object sender, RoutedEventArgs e) => _api.ShowDialog(EnumManager.FileDialogType.FILE_OPERATION, true);

        private void Keyboard_Click(object sender, RoutedEventArgs e)
        {
            var keyboard = new SoftwareKeyboardMainWindow();
            keyboard.InitText(typed.Text);
            keyboard.ShowSoftwareKeyboard(this, false, () =>
            {
                if (keyboard.Result)
                {
                    typed.Text = keyboard.KeyboardViewModel.DisplayText;
                }
            });
        }

        private void Log(string line)
        {
            Dispatcher.Invoke(() => log.AppendText(line + Environment.NewLine));
        }
    }
}
