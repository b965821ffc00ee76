#region Using Directives

using Control.Controls;

using LandaNia.Log;
using LandaNia.Models;
using LandaNia.Utility;
using LandaNia.ViewModels.FileLoadDialogViewModels;
using LandaNia.ViewModels.FileSaveDialogViewModels;
using LandaNia.Views.FileLoadDialogViews;
using LandaNia.Views.FileOperationDialogViews;
using LandaNia.Views.FileSaveDialogViews;

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Management;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;

using DialogHelper = LandaNia.Core.Helpers.DialogHelper;
using FirmwareMessage = OSACoreWrapper.OSAMessage;
using FirmwareUtility = OSACoreWrapper.OsaUtility;
using SResource = LandaNia.Properties.Resources;
using WinApiHelper = LandaNia.Core.Helpers.WinApiHelper;
using WpfApp = System.Windows.Application;

#endregion Using Directives

namespace LandaNia
{
    /// <summary>
    /// 外部呼び出し用APIクラス。<para/>
    /// 1つの<see cref="APIManager"/>インスタンスは<see cref="Dispatcher"/>内の全てのスレッドからの呼び出しを共通で管理する。
    /// </summary>
    public class APIManager
    {
        #region init launch

        #region public

        /// <summary>
        /// 親となるリソースディレクトリに規定値が定義されているかを判定し，定義されていない場合リソースディレクトリを設定する。
        /// </summary>
        public void InitResourceDictionary()
        {
            // Guarded by a static flag, so the theme dictionaries are merged into the application
            // resources once per process, however many managers are created.
            if (!_isInitResourceDictionary)
            {
                Control.Styles.ThemeResourceDictionary.SetThemeResourceDictionary(WpfApp.Current.Resources);
                // Applies the static theme so a theme chosen before the first initialisation still
                // takes effect. SetTheme skips the work when ThemeManager already reports the same
                // theme.
                SetTheme(Theme);
                _isInitResourceDictionary = true;
            }
        }

        /// <summary>
        /// Shared by the three dialogs built in CreateFileDialog; it is created in the constructor
        /// and never replaced.
        /// </summary>
        public FilerModel FilerModel { get; private set; }

        #endregion public

        #region internal

        /// <summary>
        /// Static, so every manager in the process reports the same theme.
        /// </summary>
        internal static Control.EnumManager.Themes Theme { get; private set; } = Control.EnumManager.Themes.Light;

        #endregion internal

        #endregion init launch

        #region GUI event

        #region public

        /// <summary>
        /// ファイル保存の実行時に発火するイベント。
        /// </summary>
        public event EventHandler<EventArgs> ExeSave;

        /// <summary>
        /// ダイアログが<see cref="Window.Hide"/>する際に外部に通知するためのデリゲート。
        /// </summary>
        /// <param name="manager">通知先のインスタンス</param>
        /// <param name="closeTarget">閉じられたダイアログ</param>
        public delegate void DialogClosingHandler(APIManager manager, Window closeTarget);

        /// <summary>
        /// ダイアログが<see cref="Window.Hide"/>する際に発火するイベント
        /// </summary>
        public event DialogClosingHandler DialogClosing;

        /// <summary>
        /// ダイアログの動作環境を、アプリケーション実行中かファームウェア実行中かを表すプロパティ
        /// </summary>
        public static EnumManager.StartupMode DialogEnvironment
        {
            get { return _dialogEnvironment; }
            private set
            {
                _dialogEnvironment = value;
                // Changing the environment also resets the internal root to that environment's
                // default. A custom root set through SetFirmwareInternalRoot is lost if the
                // environment is set again afterwards.
                FirmwareInternalRoot = EnumManager.GetDefaultRoot(_dialogEnvironment);
            }
        }
        #endregion public

        #region internal

        /// <summary>
        /// ファームウェア内部のルートパスを表す文字列
        /// </summary>
        public static string FirmwareInternalRoot
        {
            get { return _firmwareInternalRoot; }
            private set
            {
                // A trailing separator is trimmed so that paths joined later do not get a doubled
                // separator; for example "D:\Data\" becomes "D:\Data". The root must not be null,
                // because TrimEnd is called on it directly.
                _firmwareInternalRoot = value.TrimEnd(Path.DirectorySeparatorChar);
                // Home is always reset to the new root. Any home value set before this is lost.
                FirmwareInternalHome = _firmwareInternalRoot;
            }
        }

        /// <summary>
        /// ファームウェア内部のホームパスを表す文字列
        /// </summary>
        public static string FirmwareInternalHome { get; private set; } = EnumManager.GetDefaultHome(_dialogEnvironment);

        /// <summary>
        /// 機種情報を表す列挙型のインスタンス
        /// </summary>
        public static EnumManager.ModelType ModelType { get; private set; } = EnumManager.ModelType.MT_AQ6380;

        #endregion internal

        #endregion GUI event

        #region field

        /// <summary>
        /// ファイル保存ダイアログ
        /// </summary>
        private FileSaveMainWindow _save;

        /// <summary>
        /// ファイル読込ダイアログ
        /// </summary>
        private FileLoadMainWindow _load;

        /// <summary>
        /// ファイル操作ダイアログ
        /// </summary>
        private FileOperationMainWindow _operation;

        /// <summary>
        /// 現在表示しているダイアログ
        /// </summary>
        private Core.Interfaces.DialogInterfaces.IFileDialogCommonMainView _currentWindow;

        /// <summary>
        /// パス選択ダイアログ
        /// </summary>
        private Views.FilePathSelectMainWindow _pathSelectedWindow;

        /// <summary>
        /// USB接続イベントの監視。TerminateFilerが停止する
        /// </summary>
        private ManagementEventWatcher _usbEventWatcher;

        /// <summary>
        /// ダイアログ種別ごとのダイアログ
        /// </summary>
        private Dictionary<EnumManager.FileDialogType, Core.Interfaces.DialogInterfaces.IFileDialogCommonMainView> _dialogDic = new Dictionary<EnumManager.FileDialogType, Core.Interfaces.DialogInterfaces.IFileDialogCommonMainView>();

        /// <summary>
        /// プレビュー表示向けの測定範囲情報
        /// </summary>
        private MeasInfo _measInfo = new MeasInfo() { MeasArea = 1, Start = 1200d, Stop = 1650d };

        /// <summary>
        /// ダイアログ間で共有するメニューバーのリソースディレクトリが定義されているかを表す真偽値。
        /// </summary>
        private static bool _isInitResourceDictionary = false;

        /// <summary>
        /// ダイアログの動作環境を表す列挙型。
        /// </summary>
        private static EnumManager.StartupMode _dialogEnvironment = EnumManager.StartupMode.Application;

        /// <summary>
        /// ファームウェア内部のルートパスを表す文字列
        /// </summary>
        private static string _firmwareInternalRoot = EnumManager.GetDefaultRoot(_dialogEnvironment);

        /// <summary>
        /// ダイアログが実行中かを表す真偽値
        /// </summary>
        public static bool IsDialogBusy { get; private set; } = false;

        #endregion field

        #region constructor

        public APIManager()
        {
            // WPF allows only one Application per AppDomain. A host with no WPF Application, such
            // as the firmware, gets one created here; the new object registers itself as
            // Application.Current, so the result does not need to be kept.
            if (WpfApp.Current == null)
            {
                new WpfApp();
            }
            // Each constructed manager adds its own handler. TerminateFiler removes it, so a
            // manager that is dropped without TerminateFiler keeps its handler, and the manager,
            // attached to the application.
            WpfApp.Current.DispatcherUnhandledException += OnDispatcherUnhandledException;

            // Runs before any dialog exists, so every menu created afterwards opens with the
            // chosen drop alignment.
            SetMenuDropAlignment();
            WatchUsbEvent();

            // One FilerModel is built here and passed to all three dialogs in CreateFileDialog, so
            // they share one current directory.
            FilerModel = new FilerModel();
        }

        #endregion constructor

        /// <summary>
        /// <see cref="Dispatcher"/>内で発生した、ハンドリングされていない例外を処理する。
        /// </summary>
        /// <param name="sender">例外の送信元</param>
        /// <param name="e">未処理の例外に関する情報を含む<see cref="DispatcherUnhandledExceptionEventArgs"/></param>
        private void OnDispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            // The message box is shown in both environments. Setting Handled keeps the dispatcher
            // from ending the process; the exception is logged only in firmware mode.
            MessageBox.Show(e.Exception.Message);
            e.Handled = true;
            if (DialogEnvironment == EnumManager.StartupMode.Firmware)
            {
                Log.Log.Instance.Error(e.Exception);
            }
        }

        #region public

        #region Setter/Getter

        /// <summary>
        /// ファームウェアの内部ルートを設定する。
        /// </summary>
        /// <param name="internalRoot">ルートになるディレクトリパス</param>
        public void SetFirmwareInternalRoot(string internalRoot) => FirmwareInternalRoot = internalRoot;

        /// <summary>
        /// ファームウェアの内部ルートを取得する。
        /// </summary>
        /// <returns>ファームウェアの内部ルートのパス</returns>
        public string GetFirmwareInternalRoot() => FirmwareInternalRoot;

        /// <summary>
        /// ダイアログの動作環境を設定する。
        /// </summary>
        /// <param name="dialogEnvironment">
        /// 以下の定数フィールドでの組み合わせを使用することができる。
        /// <list type="bullet">
        /// <item><see cref="EnumManager.DIALOG_APPLICATION"/></item>
        /// <item><see cref="EnumManager.DIALOG_FIRMWARE"/></item>
        /// </list>
        /// </param>
        public void SetDialogEnvironment(EnumManager.StartupMode dialogEnvironment)
        {
            // This overload writes the Topmost flag of all four windows, so CreateFileDialog must
            // have run first; otherwise the window fields are still null. Firmware mode keeps the
            // dialogs above the host window, while application mode lets them go behind other
            // windows.
            DialogEnvironment = dialogEnvironment;
            if (DialogEnvironment == EnumManager.StartupMode.Application)
            {
                _save.Topmost = false;
                _load.Topmost = false;
                _operation.Topmost = false;
                _pathSelectedWindow.Topmost = false;
            }
            else if (DialogEnvironment == EnumManager.StartupMode.Firmware)
            {
                _save.Topmost = true;
                _load.Topmost = true;
                _operation.Topmost = true;
                _pathSelectedWindow.Topmost = true;
            }
        }

        /// <summary>
        /// ダイアログの動作環境を設定する。
        /// </summary>
        /// <param name="dialogEnvironment">
        /// 以下の定数フィールドでの組み合わせを使用することができる。
        /// <list type="bullet">
        /// <item><see cref="EnumManager.DIALOG_APPLICATION"/></item>
        /// <item><see cref="EnumManager.DIALOG_FIRMWARE"/></item>
        /// </list>
        /// </param>
        public void SetDialogEnvironment(int dialogEnvironment)
        {
            // Values that are not defined in StartupMode are ignored without any error, and the
            // environment keeps its previous value.
            if (Enum.IsDefined(typeof(EnumManager.StartupMode), dialogEnvironment))
            {
                SetDialogEnvironment((EnumManager.StartupMode)Enum.ToObject(typeof(EnumManager.StartupMode), dialogEnvironment));
            }

        }

        /// <summary>
        /// ダイアログの動作環境を取得する。
        /// </summary>
        /// <param name="dialogEnvironment">
        /// 以下の定数フィールドの取得に使用できる。<br/>
        /// <list type="bullet">
        /// <item><see cref="EnumManager.DIALOG_APPLICATION"/></item>
        /// <item><see cref="EnumManager.DIALOG_FIRMWARE"/></item>
        /// </list>
        /// </param>
        public void GetDialogEnvironment(out EnumManager.StartupMode dialogEnvironment) => dialogEnvironment = DialogEnvironment;

        /// <summary>
        /// ダイアログの動作環境を取得する。
        /// </summary>
        /// <remarks>
        /// <see cref="GetDialogEnvironment(out EnumManager.StartupMode)"/>を呼び出した戻り値を直接返す。
        /// </remarks>
        /// <returns>以下の定数フィールドの取得に使用できる。<br/>
        /// <list type="bullet">
        /// <item><see cref="EnumManager.DIALOG_APPLICATION"/></item>
        /// <item><see cref="EnumManager.DIALOG_FIRMWARE"/></item>
        /// </list>
        /// </returns>
        public int GetDialogEnvironment()
        {
            GetDialogEnvironment(out EnumManager.StartupMode dialogEnvironment);
            return (int)dialogEnvironment;
        }

        /// <summary>
        /// ダイアログのテーマを設定する。
        /// </summary>
        /// <param name="theme">以下の定数フィールドの取得に使用できる。<br/>
        /// <list type="bullet">
        /// <item><see cref="Control.EnumManager.THEME_LIGHT"/></item>
        /// <item><see cref="Control.EnumManager.THEME_DARK"/></item>
        /// </list>
        /// </param>
        public void SetTheme(int theme)
        {
            // Integers that are not defined in Themes are ignored without any error.
            if (Enum.IsDefined(typeof(Control.EnumManager.Themes), theme))
            {
                SetTheme((Control.EnumManager.Themes)Enum.ToObject(typeof(Control.EnumManager.Themes), theme));
            }
        }

        /// <summary>
        /// ダイアログのテーマを設定する。
        /// </summary>
        /// <param name="theme">以下の定数フィールドの取得に使用できる。<br/>
        /// <list type="bullet">
        /// <item><see cref="Control.EnumManager.Themes.LIGHT"/></item>
        /// <item><see cref="Control.EnumManager.Themes.DARK"/></item>
        /// </list>
        /// </param>
        public void SetTheme(Control.EnumManager.Themes theme)
        {
            // Skips the work when the theme is unchanged, so repeated calls do not reinitialise
            // resources or redraw the plots.
            if (Control.ThemeManager.GetTheme() != theme)
            {
                Control.ThemeManager.InitTheme(theme);
                // The static Theme is set before the plots are refreshed, so
                // UpdatePlotModelTextColor can read the new theme.
                Theme = theme;
                foreach (var dialog in _dialogDic)
                {
                    if (dialog.Value.FileDialogViewModel is Core.Interfaces.DialogInterfaces.IFileDialogCommonViewModel viewModel)
                    {
                        // OxyPlot text colours are not taken from the WPF dynamic resources, so
                        // every registered dialog's plot is recoloured by hand.
                        viewModel.UpdatePlotModelTextColor();
                    }
                }
            }
        }

        /// <summary>
        /// ダイアログのテーマを取得する。
        /// </summary>
        /// <remarks>
        /// <see cref="GetTheme(out Control.EnumManager.Themes)"/>を呼び出した戻り値を直接返す。
        /// </remarks>
        /// <returns>以下の定数フィールドの取得に使用できる。<br/>
        /// <list type="bullet">
        /// <item><see cref="Control.EnumManager.Themes.LIGHT"/></item>
        /// <item><see cref="Control.EnumManager.Themes.DARK"/></item>
        /// </list>
        /// </returns>
        public int GetTheme()
        {
            GetTheme(out Control.EnumManager.Themes theme);
            return (int)theme;
        }

        /// <summary>
        /// ダイアログのテーマを取得する。
        /// </summary>
        /// <param name="theme">以下の定数フィールドの取得に使用できる。<br/>
        /// <list type="bullet">
        /// <item><see cref="Control.EnumManager.Themes.LIGHT"/></item>
        /// <item><see cref="Control.EnumManager.Themes.DARK"/></item>
        /// </list>
        /// </param>
        public void GetTheme(out Control.EnumManager.Themes theme) => theme = Theme;

        /// <summary>
        /// 表示しているMainViewに対応したダイアログタイプを取得する。
        /// </summary>
        /// <returns>
        /// 以下の定数フィールドの取得に使用できる。<br/>
        /// <list type="bullet">
        /// <item><see cref="EnumManager.FILE_SAVE"/></item>
        /// <item><see cref="EnumManager.FILE_LOAD"/></item>
        /// <item><see cref="EnumManager.FILE_OPERATION"/></item>
        /// </list>
        /// </returns>
        public EnumManager.FileDialogType? GetCurrentFileDialogType()
        {
            // Returns null when no dialog has been shown yet, or when the current window's type
            // does not match any FileDialogType.
            EnumManager.FileDialogType? targetDialogType = null;
            if (_currentWindow != null)
            {
                foreach (EnumManager.FileDialogType fileDialogType in Enum.GetValues(typeof(EnumManager.FileDialogType)))
                {
                    var type = EnumManager.GetFileDialogMainViewType(fileDialogType);
                    // The match uses the exact runtime type, so a subclass of a main-view type
                    // would not be found.
                    if (type != null && type == _currentWindow.GetType())
                    {
                        targetDialogType = fileDialogType;
                        break;
                    }
                }
            }
            return targetDialogType;
        }

        #endregion Setter/Getter

        #region About Dialog

        /// <summary>
        /// フォルダ・ファイル共通処理ダイアログ初期化処理
        /// </summary>
        /// <param name="handle">MainViewのwpfWindowのHandle値</param>
        public void CreateFileDialog(int handle)
        {
            // CreateFileDialog must come first, because SetWindowHandle only reaches dialogs
            // already registered in _dialogDic.
            CreateFileDialog();
            SetWindowHandle(handle);
        }

        /// <summary>
        /// フォルダ・ファイル共通処理ダイアログ初期化処理
        /// </summary>
        public void CreateFileDialog()
        {
            // The resource dictionary must be in place before the windows are built, so the theme
            // resources they use can be resolved.
            InitResourceDictionary();
            // The path-select window is a shared instance from GetInstance. Its folder is set to
            // the current home each time dialogs are created.
            _pathSelectedWindow = Views.FilePathSelectMainWindow.GetInstance();
            _pathSelectedWindow.FileDialogViewModel.SetFolder(FirmwareInternalHome);
            _pathSelectedWindow.SetMeasArea(_measInfo);
            _save = new FileSaveMainWindow(FilerModel);
            // Register each dialog only once, because Dictionary.Add throws on a duplicate key. A
            // second CreateFileDialog call on the same manager throws here before _save is
            // subscribed.
            InitDialog(EnumManager.FileDialogType.FILE_SAVE, _save);
            if (_save.FileDialogViewModel is FileSaveDialogViewModel fileSaveDialogViewModel)
            {
                // The save view model's ExeSave is forwarded to this manager's public ExeSave, so
                // callers subscribe to the manager only.
                fileSaveDialogViewModel.ExeSave += SaveDialogVM_ExeSave;
            }
            _load = new FileLoadMainWindow(FilerModel);
            InitDialog(EnumManager.FileDialogType.FILE_LOAD, _load);
            _operation = new FileOperationMainWindow(FilerModel);
            InitDialog(EnumManager.FileDialogType.FILE_OPERATION, _operation);

            // The firmware file control is initialised after all three dialogs are registered.
            FirmwareUtility.InitFileControl();
        }

        /// <summary>
        /// ダイアログを表示する。<para/>
        /// DialogEnvironmentプロパティがDIALOG_FIRMWAREの場合は、Firmware内で保持するLanguageSetting情報からダイアログの言語コードを呼び出し、それに伴いダイアログ画面上に表示する言語を更新する。
        /// </summary>
        /// <param name="fileDialogType">以下の定数フィールドの取得に使用できる。<br/>
        /// <list type="bullet">
        /// <item><see cref="EnumManager.FILE_SAVE"/></item>
        /// <item><see cref="EnumManager.FILE_LOAD"/></item>
        /// <item><see cref="EnumManager.FILE_OPERATION"/></item>
        /// </list>
        /// </param>
        /// <param name="callDialogClosing">Window.Hideコマンドを呼ぶ際にIsVisibleChangedイベントを通して、外部へ通知するかの真偽値</param>
        public void ShowDialog(EnumManager.FileDialogType fileDialogType, bool callDialogClosing = false)
        {
            // A type that was never registered, because CreateFileDialog has not run, is ignored
            // without any error.
            if (_dialogDic.ContainsKey(fileDialogType))
            {
                var mainView = _dialogDic[fileDialogType];
                if (mainView != null)
                {
                    var prevWindow = GetWindow(_currentWindow);
                    // ダイアログを切り替えた場合、前のウィンドウのイベント登録を消す
                    if (prevWindow != null) { prevWindow.IsVisibleChanged -= DialogIsVisibleChanged; }

                    _currentWindow = mainView;
                    mainView.ShowFileDialog();
                    // ダイアログが閉じられたときのイベント登録
                    if (callDialogClosing)
                    {
                        // The handler is attached after ShowFileDialog, so the window becoming
                        // visible does not count. Only a later hide raises DialogClosing.
                        GetWindow(_currentWindow).IsVisibleChanged += DialogIsVisibleChanged;
                    }
                }
            }
        }

        /// <summary>
        /// ダイアログの <see cref="Window.IsVisible"/>プロパティが変更された際に発火するイベントハンドラ
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DialogIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (sender is Window window && !window.IsVisible)
            {
                // The handler removes itself on the first hide, so DialogClosing fires once for
                // each ShowDialog that asked for it.
                window.IsVisibleChanged -= DialogIsVisibleChanged;
                DialogClosing?.Invoke(this, window);
            }
        }

        /// <summary>
        /// ダイアログのMainViewインスタンスの情報からWindowインスタンスに変換する
        /// </summary>
        /// <param name="iWindow">変換するMainView</param>
        /// <returns>MainViewから引き出すWindowインスタンスの情報</returns>
        private Window GetWindow(Core.Interfaces.DialogInterfaces.IFileDialogCommonMainView iWindow)
        {
            Window window = null;
            if (iWindow != null)
            {
                switch (iWindow)
                {
                    case FileSaveMainWindow saveMainWindow:
                        window = saveMainWindow;
                        break;
                    case FileLoadMainWindow loadMainWindow:
                        window = loadMainWindow;
                        break;
                    case FileOperationMainWindow operationMainWindow:
                        window = operationMainWindow;
                        break;
                    case Views.FilePathSelectMainWindow filePathSelectMainWindow:
                        window = filePathSelectMainWindow;
                        break;
                    default:
                        break;
                }
            }
            return window;
        }

        /// <summary>
        /// ダイアログを表示する。
        /// </summary>
        /// <param name="fileDialogType">以下の定数フィールドの取得に使用できる。<br/>
        /// <list type="bullet">
        /// <item><see cref="EnumManager.FILE_SAVE"/></item>
        /// <item><see cref="EnumManager.FILE_LOAD"/></item>
        /// <item><see cref="EnumManager.FILE_OPERATION"/></item>
        /// </list>
        /// </param>
        public void ShowDialog(int fileDialogType)
        {
            if (Enum.IsDefined(typeof(EnumManager.FileDialogType), fileDialogType))
            {
                // Undefined integers are dropped without any error, and this overload always
                // passes callDialogClosing as false.
                EnumManager.FileDialogType dialogType = (EnumManager.FileDialogType)Enum.ToObject(typeof(EnumManager.FileDialogType), fileDialogType);
                ShowDialog(dialogType);
            }
        }

        /// <summary>
        /// ダイアログを非表示にする。<para/>
        /// ダイアログを隠すが、Window.Closedイベントを発火しない
        /// </summary>
        public async void CloseDialog()
        {
            // ダイアログが処理中の間は完了を待つ
            while (IsDialogBusy)
            {
                // Polls every 100 ms until the busy flag set through SetBusyState is cleared, so a
                // running operation finishes before its windows receive WM_CLOSE. The method is
                // async void, so the caller returns at once and cannot await the close or catch
                // its exceptions.
                await Task.Delay(100);
            }
            var list = DialogHelper.GetWindowTree();
            // GetWindowTree gives windows in opening order. Reversing it sends WM_CLOSE to child
            // dialogs before the windows that own them.
            list.Reverse();
            // 最後に開いたダイアログから順番に
            foreach (var handle in list)
            {
                // SendMessage is synchronous, so each window handles WM_CLOSE before the next
                // handle is closed.
                Core.Helpers.WinApiHelper.SendMessage(handle, Core.Constants.ConstApi.WM_CLOSE, 0, 0);
            }
            // Clears the tree after closing, so the next CloseDialog does not send to handles that
            // were already closed.
            DialogHelper.ResetWindowTree();
        }

        /// <summary>
        /// ダイアログをアクティブにする<para/>つまり「最前面」に持ってくる
        /// </summary>
        public void ActivateDialog()
        {
            _currentWindow?.ActivateDialog();
        }

        #endregion About Dialog

        #region About Drive

        /// <summary>
        /// ドライブ情報を監視するスレッド（<see cref="Task"/>）を終了する
        /// </summary>
        public void TerminateFiler()
        {
            foreach (var dialog in _dialogDic)
            {
                // Asks every dialog to stop its drive-monitor task, then stops the USB watcher and
                // detaches the dispatcher handler.
                dialog.Value.TerminateFiler();
            }
            _usbEventWatcher?.Stop();
            _usbEventWatcher?.Dispose();
            WpfApp.Current.DispatcherUnhandledException -= OnDispatcherUnhandledException;
        }
        #endregion About Drive

        #region Communicate with Firmware

        /// <summary>
        /// ファームウェアからWindowHandleを受け取るためのWrapAPI<para/>
        /// 各ダイアログにオーナーとなるウィンドウのHandleを設定する
        /// </summary>
        /// <param name="handle">MainViewのwpfWindowのHandle値</param>
        public void SetWindowHandle(int handle)
        {
            foreach (var dialog in _dialogDic)
            {
                dialog.Value.SetWindowHandle(handle);
            }
            // The path select window is not in _dialogDic, but tells the host of its close too.
            _pathSelectedWindow?.SetWindowHandle(handle);
        }

        /// <summary>
        /// ファームウェアからキー入力情報を受け取る<para/>
        /// ファームウェアから送られるキー入力情報を受け取り、メッセージを送信する
        /// </summary>
        /// <param name="keyCode">入力されたキー</param>
        /// <param name="isCoarseOn">通常どうりの処理か</param>
        public void NotifyKey(int keyCode, bool isCoarseOn)
        {
            EnumManager.KeyCode pKeyCode;
            // Front-panel keys are first mapped to PK key codes. A value that does not map is
            // treated in the else branch as a KeyCode directly.
            if(EnumManager.TryConvertFrontKeyToPKey(keyCode, out pKeyCode))
            {
                var virtualKeyCode = EnumManager.GetVirtualKeyCodeFromKeyCode(pKeyCode);
                var msg = WinApiHelper.GetMsg(pKeyCode);
                // Keys go to the window that DialogHelper tracks as current, which may be a
                // message box or a child window rather than the main dialog.
                var handle = DialogHelper.CurrentWindowHandle;
                WinApiHelper.SendMessage(handle, msg, virtualKeyCode, 0);
                // Enter gets a key-up sent right after key-down, so a control waiting for key-up
                // still completes the press.
                if(msg == Core.Constants.ConstApi.WM_KEYDOWN && pKeyCode == EnumManager.KeyCode.PK_ENTER)
                {
                    WinApiHelper.SendMessage(handle, Core.Constants.ConstApi.WM_KEYUP, virtualKeyCode, 0);
                }
            }
            else
            {
                var virtualKeyCode = EnumManager.GetVirtualKeyCodeFromKeyCode((EnumManager.KeyCode)keyCode);
                var msg = WinApiHelper.GetMsg((EnumManager.KeyCode)keyCode);
                // Delete is always sent as key-down, whatever message GetMsg chose for it. The
                // decimal point's character has Delete's code, so the key itself is compared.
                if((EnumManager.KeyCode)keyCode == EnumManager.KeyCode.PK_DELETE)
                {
                    msg = Core.Constants.ConstApi.WM_KEYDOWN;
                }
                var handle = DialogHelper.CurrentWindowHandle;
                WinApiHelper.SendMessage(handle, msg, virtualKeyCode, 0);
                if(msg == Core.Constants.ConstApi.WM_KEYDOWN && (EnumManager.KeyCode)keyCode == EnumManager.KeyCode.PK_ENTER)
                {
                    WinApiHelper.SendMessage(handle, Core.Constants.ConstApi.WM_KEYUP, virtualKeyCode, 0);
                }
            }
        }

        /// <summary>
        /// ファームウェアからキー入力情報を受け取る<para/>
        /// ファームウェアから送られるキー入力情報を受け取り、メッセージを送信する
        /// </summary>
        /// <param name="keyCode">入力されたキー</param>
        /// <param name="isCoarseOn">通常どうりの処理か</param>
        public void NotifyKey(EnumManager.KeyCode keyCode, bool isCoarseOn) => NotifyKey((int)keyCode, isCoarseOn);

        /// <summary>
        /// ファームウェアからステータスコード情報を受け取る<para/>
        /// ファームウェアから送られるステータスコードをダイアログにメッセージとして表示する
        /// </summary>
        /// <param name="errorCode">エラーコード</param>
        public void NotifyStatus(int errorCode)
        {
            var fileDialogType = GetCurrentFileDialogType();
            if (fileDialogType != null)
            {
                // Code NoError shows no message but still reaches the refresh below.
                if (errorCode != ((int)ErrorCode.NoError))
                {
                    // The message is built from the firmware string table for this code, prefixed
                    // with the numeric code, using the third message line and a 512-length buffer.
                    // The dialog is shown only when the lookup reports success.
                    string message = $"Warning:{errorCode}\r\n" + FirmwareMessage.GetString(OSACoreWrapper.WRAP_LANGU_TYPE.WRAP_LANGU, errorCode, OSACoreWrapper.WRAP_MSG_LINE.WRAP_MSG_LINE_3, 512, out bool response);
                    // Same-file and same-folder codes are shown as Confirm because they ask about
                    // overwriting; every other non-zero code is shown as Error.
                    Control.EnumManager.MessageDialogType dialogType =
                        errorCode == (int)ErrorCode.ExistSameFile ||
                        errorCode == (int)ErrorCode.ExistSameFolder
                        ? Control.EnumManager.MessageDialogType.Confirm
                        : Control.EnumManager.MessageDialogType.Error;
                    if (response)
                    {
                        MessageDialog dialog = new MessageDialog() { DialogType = dialogType, MessageDialogButtons = Control.EnumManager.MessageDialogButtons.OK };
                        dialog.SetTitle("Warning");
                        dialog.SetMainText(message);
                        DialogHelper.ShowDialog(dialog, GetCurrentWindow(fileDialogType.Value));
                    }
                }
                // The file list is refreshed even when the status is NoError, so the result of the
                // operation shows at once.
                try
                {
                    // ドライブ情報監視タスクの更新が行われる前に即時でファイルリストの更新を行う
                    _dialogDic[fileDialogType.Value].FileDialogViewModel.UpdateFileList(false);
                    // As on a FileListChanged, the save dialog proposes the next free name, so the
                    // next save does not offer the name the host has just written.
                    (_dialogDic[fileDialogType.Value].FileDialogViewModel as FileSaveDialogViewModel)?.SetAutoFileName();
                }
                catch
                {
                    // If the refresh throws, for example because the folder was removed, the model
                    // falls back to the internal home folder instead of passing the error on.
                    FilerModel.ChangeDirectory(FirmwareInternalHome);
                }
            }
        }

        /// <summary>
        /// 処理結果をダイアログにメッセージとして表示する
        /// </summary>
        /// <param name="isSuccess">処理成功？</param>
        /// <param name="type">メッセージの種類</param>
        /// <param name="mainText">メインのメッセージ</param>
        /// <param name="subText">サブのメッセージ</param>
        public void NotifyStatus(bool isSuccess, Control.EnumManager.MessageDialogType type, string mainText, string subText)
        {
            var fileDialogType = GetCurrentFileDialogType();
            if (fileDialogType != null)
            {
                // A message is shown only on failure, but the list is refreshed in both cases.
                if (!isSuccess)
                {
                    MessageDialog dialog = new MessageDialog() { DialogType = type, MessageDialogButtons = Control.EnumManager.MessageDialogButtons.OK };
                    dialog.SetTitle(Control.EnumManager.GetMessageDialogTitle(type));
                    dialog.SetMainText(mainText);
                    dialog.SetSubText(subText);
                    DialogHelper.ShowDialog(dialog, GetCurrentWindow(fileDialogType.Value));
                }
                try
                {
                    // ドライブ情報監視タスクの更新が行われる前に即時でファイルリストの更新を行う
                    _dialogDic[fileDialogType.Value].FileDialogViewModel.UpdateFileList(false);
                    (_dialogDic[fileDialogType.Value].FileDialogViewModel as FileSaveDialogViewModel)?.SetAutoFileName();
                }
                catch
                {
                    FilerModel.ChangeDirectory(FirmwareInternalHome);
                }
            }
        }

        /// <summary>
        /// 現在表示しているダイアログインスタンスを取得する
        /// </summary>
        /// <param name="type">取得したいインスタンスのタイプ</param>
        /// <returns><see cref="Window"/>インスタンス。取得できなかった場合はnull。</returns>
        private Window GetCurrentWindow(EnumManager.FileDialogType type)
        {
            // The path-select window has no entry here and gives null.
            switch (type)
            {
                case EnumManager.FileDialogType.FILE_SAVE:
                    return _save;
                case EnumManager.FileDialogType.FILE_LOAD:
                    return _load;
                case EnumManager.FileDialogType.FILE_OPERATION:
                    return _operation;
            }
            return null;
        }

        /// <summary>
        /// ファームウェアからからの言語設定情報取得<para/>
        /// ファームウェア側でコンソールに使用する言語情報から取得した言語を、ダイアログ画面上に更新する
        /// </summary>
        /// <param name="language">以下の定数フィールドに対応した言語を設定することができる。<br/>
        /// <list type="bullet">
        /// <item><see cref="EnumManager.LANGUAGE_JAPANESE"/></item>
        /// <item><see cref="EnumManager.LANGUAGE_ENGLIGH"/></item>
        /// <item><see cref="EnumManager.LANGUAGE_GERMAN"/></item>
        /// <item><see cref="EnumManager.LANGUAGE_FRENCH"/></item>
        /// <item><see cref="EnumManager.LANGUAGE_ITALIAN"/></item>
        /// <item><see cref="EnumManager.LANGUAGE_SPANISH"/></item>
        /// <item><see cref="EnumManager.LANGUAGE_CHINESE"/></item>
        /// <item><see cref="EnumManager.LANGUAGE_KOREAN"/></item>
        /// </list>
        /// </param>
        public void SetLanguage(int language)
        {
            foreach (var dialog in _dialogDic)
            {
                if (dialog.Value.FileDialogViewModel is Core.Interfaces.ILanguageChangeable viewModel)
                {
                    viewModel.SetLanguage(language);
                }
            }
        }

        /// <summary>
        /// ファームウェアからからの言語設定情報取得<para/>
        /// ファームウェア側でコンソールに使用する言語情報から取得した言語を、ダイアログ画面上に更新する
        /// </summary>
        /// <param name="language">設定したい言語を<see cref="EnumManager.Language"/>で渡す
        /// </param>
        public void SetLanguage(EnumManager.Language language) => SetLanguage((int)language);

        #endregion Communicate with Firmware

        #region Setter/Getter Window

        #region Address bar and Sorting button

        /// <summary>
        /// ソート種別を取得する
        /// </summary>
        /// <param name="fileDialogType">以下の定数フィールドでの組み合わせを使用することができる。
        /// <list type="bullet">
        /// <item><see cref="EnumManager.FILE_SAVE"/></item>
        /// <item><see cref="EnumManager.FILE_LOAD"/></item>
        /// <item><see cref="EnumManager.FILE_OPERATION"/></item>
        /// </list>
        /// </param>
        /// <returns>
        /// 以下の定数フィールドの取得に使用できる。<br/>
        /// <list type="bullet">
        /// <item><see cref="EnumManager.SORT_NAME_DESCENDING"/></item>
        /// <item><see cref="EnumManager.SORT_NAME_ASCENDING"/></item>
        /// <item><see cref="EnumManager.SORT_SIZE_DESCENDING"/></item>
        /// <item><see cref="EnumManager.SORT_SIZE_ASCENDING"/></item>
        /// <item><see cref="EnumManager.SORT_DATE_STAMP_DESCENDING"/></item>
        /// <item><see cref="EnumManager.SORT_DATE_STAMP_ASCENDING"/></item>
        /// </list>
        /// </returns>
        public int GetSort(int fileDialogType)
        {
            int sort = -1;
            foreach (var dialog in _dialogDic)
            {
                // Only the first dialog that matches the type and has a common view model is used;
                // -1 means nothing matched.
                if ((int)dialog.Key == fileDialogType && dialog.Value.FileDialogViewModel != null)
                {
                    if (dialog.Value.FileDialogViewModel is Core.Interfaces.DialogInterfaces.IFileDialogCommonViewModel viewModel)
                    {
                        sort = viewModel.GetSort();
                        break;
                    }
                }
            }
            return sort;
        }

        /// <summary>
        /// ソート種別を取得する
        /// </summary>
        /// <param name="fileDialogType">以下の定数フィールドの取得に使用できる。<br/>
        /// <list type="bullet">
        /// <item><see cref="EnumManager.FILE_SAVE"/></item>
        /// <item><see cref="EnumManager.FILE_LOAD"/></item>
        /// <item><see cref="EnumManager.FILE_OPERATION"/></item>
        /// </list>
        /// </param>
        /// <returns>
        /// 以下の列挙型の取得に使用できる。
        /// <list type="bullet">
        /// <item><see cref="EnumManager.SortType.SORT_NAME_DESCENDING"/></item>
        /// <item><see cref="EnumManager.SortType.SORT_NAME_ASCENDING"/></item>
        /// <item><see cref="EnumManager.SortType.SORT_SIZE_DESCENDING"/></item>
        /// <item><see cref="EnumManager.SortType.SORT_SIZE_ASCENDING"/></item>
        /// <item><see cref="EnumManager.SortType.SORT_DATE_STAMP_DESCENDING"/></item>
        /// <item><see cref="EnumManager.SortType.SORT_DATE_STAMP_ASCENDING"/></item>
        /// </list>
        /// </returns>
        public EnumManager.SortType GetSort(EnumManager.FileDialogType fileDialogType)
        {
            // Falls back to SORT_NAME_DESCENDING when the integer result is -1 or not defined in
            // the enum.
            EnumManager.SortType sortType = EnumManager.SortType.SORT_NAME_DESCENDING;
            int sort = GetSort((int)fileDialogType);
            if (Enum.IsDefined(typeof(EnumManager.SortType), sort))
            {
                sortType = (EnumManager.SortType)Enum.ToObject(typeof(EnumManager.SortType), sort);
            }
            return sortType;
        }

        /// <summary>
        /// ソート種別を設定する
        /// </summary>
        /// <param name="sort">設定したいソートを渡す。<br/>
        /// 以下の定数フィールドの組合せで設定することができる。<br/>
        /// <list type="bullet">
        /// <item><see cref="EnumManager.SORT_NAME_DESCENDING"/></item>
        /// <item><see cref="EnumManager.SORT_NAME_ASCENDING"/></item>
        /// <item><see cref="EnumManager.SORT_SIZE_DESCENDING"/></item>
        /// <item><see cref="EnumManager.SORT_SIZE_ASCENDING"/></item>
        /// <item><see cref="EnumManager.SORT_DATE_STAMP_DESCENDING"/></item>
        /// <item><see cref="EnumManager.SORT_DATE_STAMP_ASCENDING"/></item>
        /// </list>
        /// </param>
        /// <param name="fileDialogType">以下の定数フィールドでの組み合わせを使用することができる。
        /// <list type="bullet">
        /// <item><see cref="EnumManager.FILE_SAVE"/></item>
        /// <item><see cref="EnumManager.FILE_LOAD"/></item>
        /// <item><see cref="EnumManager.FILE_OPERATION"/></item>
        /// </list>
        /// </param>
        public void SetSort(int sort, int fileDialogType)
        {
            foreach (var dialog in _dialogDic)
            {
                if ((int)dialog.Key == fileDialogType && dialog.Value.FileDialogViewModel != null)
                {
                    if (dialog.Value.FileDialogViewModel is Core.Interfaces.DialogInterfaces.IFileDialogCommonViewModel viewModel)
                    {
                        viewModel.SetSort(sort);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// ソート種別を設定する。
        /// </summary>
        /// <param name="sort">設定したいソートを以下の列挙型<br/>
        /// <list type="bullet">
        /// <item><see cref="EnumManager.SortType.SORT_NAME_DESCENDING"/></item>
        /// <item><see cref="EnumManager.SortType.SORT_NAME_ASCENDING"/></item>
        /// <item><see cref="EnumManager.SortType.SORT_SIZE_DESCENDING"/></item>
        /// <item><see cref="EnumManager.SortType.SORT_SIZE_ASCENDING"/></item>
        /// <item><see cref="EnumManager.SortType.SORT_DATE_STAMP_DESCENDING"/></item>
        /// <item><see cref="EnumManager.SortType.SORT_DATE_STAMP_ASCENDING"/></item>
        /// </list>
        /// で渡す
        /// </param>
        /// <param name="fileDialogType">以下の定数フィールドの組合せで設定することができる。
        /// <list type="bullet">
        /// <item><see cref="EnumManager.FILE_SAVE"/></item>
        /// <item><see cref="EnumManager.FILE_LOAD"/></item>
        /// <item><see cref="EnumManager.FILE_OPERATION"/></item>
        /// </list>
        /// </param>
        public void SetSort(EnumManager.SortType sort, EnumManager.FileDialogType fileDialogType)
        {
            SetSort((int)sort, (int)fileDialogType);
        }

        /// <summary>
        /// フォルダ名を取得する
        /// </summary>
        /// <param name="fileDialogType">以下の定数フィールドでの組み合わせを使用することができる。
        /// <list type="bullet">
        /// <item><see cref="EnumManager.FILE_SAVE"/></item>
        /// <item><see cref="EnumManager.FILE_LOAD"/></item>
        /// <item><see cref="EnumManager.FILE_OPERATION"/></item>
        /// </list>
        /// </param>
        /// <returns>フォルダ名を示す文字列</returns>
        public string GetFolder(int fileDialogType)
        {
            string folderName = null;
            foreach (var dialog in _dialogDic)
            {
                if ((int)dialog.Key == fileDialogType && dialog.Value.FileDialogViewModel != null)
                {
                    if (dialog.Value.FileDialogViewModel is Core.Interfaces.DialogInterfaces.IFileDialogCommonViewModel viewModel)
                    {
                        folderName = viewModel.GetFolder();
                        break;
                    }
                }
            }
            return folderName;
        }

        /// <summary>
        /// フォルダ名を取得する
        /// </summary>
        /// <param name="fileDialogType">以下の定数フィールドの取得に使用できる。<br/>
        /// <list type="bullet">
        /// <item><see cref="EnumManager.FILE_SAVE"/></item>
        /// <item><see cref="EnumManager.FILE_LOAD"/></item>
        /// <item><see cref="EnumManager.FILE_OPERATION"/></item>
        /// </list>
        /// </param>
        /// <returns>フォルダ名を示す文字列</returns>
        public string GetFolder(EnumManager.FileDialogType fileDialogType) => GetFolder((int)fileDialogType);

        /// <summary>
        /// バッファサイズを指定してフォルダ名を取得する
        /// </summary>
        /// <param name="bufferSize">バッファサイズ</param>
        /// <param name="fileDialogType">以下の定数フィールドでの組み合わせを使用することができる。
        /// <list type="bullet">
        /// <item><see cref="EnumManager.FILE_SAVE"/></item>
        /// <item><see cref="EnumManager.FILE_LOAD"/></item>
        /// <item><see cref="EnumManager.FILE_OPERATION"/></item>
        /// </list>
        /// </param>
        /// <returns>フォルダ名を示す文字列</returns>
        public string GetFolder(int bufferSize, int fileDialogType)
        {
            string folderName = null;
            foreach (var dialog in _dialogDic)
            {
                if ((int)dialog.Key == fileDialogType && dialog.Value.FileDialogViewModel != null)
                {
                    if (dialog.Value.FileDialogViewModel is Core.Interfaces.DialogInterfaces.IFileDialogCommonViewModel viewModel)
                    {
                        folderName = viewModel.GetFolder(bufferSize);
                        break;
                    }
                }
            }
            return folderName;
        }

        /// <summary>
        /// バッファサイズを指定してフォルダ名を取得する
        /// </summary>
        /// <param name="bufferSize">バッファサイズ</param>
        /// <param name="fileDialogType">以下の定数フィールドの取得に使用できる。<br/>
        /// <list type="bullet">
        /// <item><see cref="EnumManager.FILE_SAVE"/></item>
        /// <item><see cref="EnumManager.FILE_LOAD"/></item>
        /// <item><see cref="EnumManager.FILE_OPERATION"/></item>
        /// </list>
        /// </param>
        /// <returns>フォルダ名を示す文字列</returns>
        public string GetFolder(int bufferSize, EnumManager.FileDialogType fileDialogType) => GetFolder(bufferSize, (int)fileDialogType);

        /// <summary>
        /// フォルダ名を設定する
        /// </summary>
        /// <param name="folderName">フォルダ名を示す文字列</param>
        /// <param name="fileDialogType">以下の定数フィールドでの組み合わせを使用することができる。
        /// <list type="bullet">
        /// <item><see cref="EnumManager.FILE_SAVE"/></item>
        /// <item><see cref="EnumManager.FILE_LOAD"/></item>
        /// <item><see cref="EnumManager.FILE_OPERATION"/></item>
        /// </list>
        /// </param>
        public void SetFolder(string folderName, int fileDialogType)
        {
            foreach (var dialog in _dialogDic)
            {
                if ((int)dialog.Key == fileDialogType && dialog.Value.FileDialogViewModel != null)
                {
                    if (dialog.Value.FileDialogViewModel is Core.Interfaces.DialogInterfaces.IFileDialogCommonViewModel viewModel)
                    {
                        viewModel.SetFolder(folderName);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// フォルダ名を設定する
        /// </summary>
        /// <param name="folderName">フォルダ名を示す文字列</param>
        /// <param name="fileDialogType">以下の定数フィールドの取得に使用できる。<br/>
        /// <list type="bullet">
        /// <item><see cref="EnumManager.FILE_SAVE"/></item>
        /// <item><see cref="EnumManager.FILE_LOAD"/></item>
        /// <item><see cref="EnumManager.FILE_OPERATION"/></item>
        /// </list>
        /// </param>
        public void SetFolder(string folderName, EnumManager.FileDialogType fileDialogType) => SetFolder(folderName, (int)fileDialogType);

        #endregion Address bar and Sorting button

        #region Drive combobox

        /// <summary>
        /// ドライブ名を取得する
        /// </summary>
        /// <param name="fileDialogType">以下の定数フィールドでの組み合わせを使用することができる。
        /// <list type="bullet">
        /// <item><see cref="EnumManager.FILE_SAVE"/></item>
        /// <item><see cref="EnumManager.FILE_LOAD"/></item>
        /// <item><see cref="EnumManager.FILE_OPERATION"/></item>
        /// </list>
        /// </param>
        /// <returns>ドライブ名を示す文字列。</returns>
        public string GetDrive(int fileDialogType)
        {
            string driveName = null;
            foreach (var dialog in _dialogDic)
            {
                if ((int)dialog.Key == fileDialogType && dialog.Value.FileDialogViewModel != null)
                {
                    if (dialog.Value.FileDialogViewModel is Core.Interfaces.DialogInterfaces.IFileDialogCommonViewModel viewModel)
                    {
                        driveName = viewModel.GetDrive();
                        break;
                    }
                }
            }
            return driveName;
        }

        /// <summary>
        /// ドライブ名を取得する
        /// </summary>
        /// <param name="fileDialogType">以下の定数フィールドの取得に使用できる。<br/>
        /// <list type="bullet">
        /// <item><see cref="EnumManager.FILE_SAVE"/></item>
        /// <item><see cref="EnumManager.FILE_LOAD"/></item>
        /// <item><see cref="EnumManager.FILE_OPERATION"/></item>
        /// </list>
        /// </param>
        /// <returns>ドライブ名を示す文字列。</returns>
        public string GetDrive(EnumManager.FileDialogType fileDialogType) => GetDrive((int)fileDialogType);

        /// <summary>
        /// バッファサイズを指定してドライブ名を取得する
        /// </summary>
        /// <param name="bufferSize">バッファサイズ</param>
        /// <param name="fileDialogType">以下の定数フィールドでの組み合わせを使用することができる。
        /// <list type="bullet">
        /// <item><see cref="EnumManager.FILE_SAVE"/></item>
        /// <item><see cref="EnumManager.FILE_LOAD"/></item>
        /// <item><see cref="EnumManager.FILE_OPERATION"/></item>
        /// </list>
        /// </param>
        /// <returns>ドライブ名を示す文字列</returns>
        public string GetDrive(int bufferSize, int fileDialogType)
        {
            string driveName = null;
            foreach (var dialog in _dialogDic)
            {
                if ((int)dialog.Key == fileDialogType && dialog.Value.FileDialogViewModel != null)
                {
                    if (dialog.Value.FileDialogViewModel is Core.Interfaces.DialogInterfaces.IFileDialogCommonViewModel viewModel)
                    {
                        driveName = viewModel.GetDrive(bufferSize);
                        break;
                    }
                }
            }
            return driveName;
        }

        /// <summary>
        /// バッファサイズを指定してドライブ名を取得する
        /// </summary>
        /// <param name="bufferSize">バッファサイズ</param>
        /// <param name="fileDialogType">以下の定数フィールドの取得に使用できる。<br/>
        /// <list type="bullet">
        /// <item><see cref="EnumManager.FILE_SAVE"/></item>
        /// <item><see cref="EnumManager.FILE_LOAD"/></item>
        /// <item><see cref="EnumManager.FILE_OPERATION"/></item>
        /// </list>
        /// </param>
        /// <returns>ドライブ名を示す文字列</returns>
        public string GetDrive(int bufferSize, EnumManager.FileDialogType fileDialogType) => GetDrive(bufferSize, (int)fileDialogType);

        /// <summary>
        /// ドライブ名を設定する
        /// </summary>
        /// <param name="driveName">ドライブ名を示す文字列</param>
        /// <param name="fileDialogType">以下の定数フィールドでの組み合わせを使用することができる。
        /// <list type="bullet">
        /// <item><see cref="EnumManager.FILE_SAVE"/></item>
        /// <item><see cref="EnumManager.FILE_LOAD"/></item>
        /// <item><see cref="EnumManager.FILE_OPERATION"/></item>
        /// </list>
        /// </param>
        public void SetDrive(string driveName, int fileDialogType)
        {
            foreach (var dialog in _dialogDic)
            {
                if ((int)dialog.Key == fileDialogType && dialog.Value.FileDialogViewModel != null)
                {
                    if (dialog.Value.FileDialogViewModel is Core.Interfaces.DialogInterfaces.IFileDialogCommonViewModel viewModel)
                    {
                        viewModel.SetDrive(driveName);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// ドライブ名を設定する
        /// </summary>
        /// <param name="driveName">ドライブ名を示す文字列</param>
        /// <param name="fileDialogType">以下の定数フィールドの取得に使用できる。<br/>
        /// <list type="bullet">
        /// <item><see cref="EnumManager.FILE_SAVE"/></item>
        /// <item><see cref="EnumManager.FILE_LOAD"/></item>
        /// <item><see cref="EnumManager.FILE_OPERATION"/></item>
        /// </list>
        /// </param>
        public void SetDrive(string driveName, EnumManager.FileDialogType fileDialogType) => SetDrive(driveName, (int)fileDialogType);

        #endregion Drive combobox

        #region FileList view type

        /// <summary>
        /// 表示タイプを取得する
        /// </summary>
        /// <param name="fileDialogType">以下の定数フィールドでの組み合わせを使用することができる。
        /// <list type="bullet">
        /// <item><see cref="EnumManager.FILE_SAVE"/></item>
        /// <item><see cref="EnumManager.FILE_LOAD"/></item>
        /// <item><see cref="EnumManager.FILE_OPERATION"/></item>
        /// </list>
        /// </param>
        /// <returns>以下の定数フィールドの取得に使用できる。<br/>
        /// <list type="bullet">
        /// <item><see cref="EnumManager.VIEW_LIST"/></item>
        /// <item><see cref="EnumManager.VIEW_ICON"/></item>
        /// </list>
        /// </returns>
        public int GetViewType(int fileDialogType)
        {
            int viewType = -1;
            foreach (var dialog in _dialogDic)
            {
                if ((int)dialog.Key == fileDialogType && dialog.Value.FileDialogViewModel != null)
                {
                    if (dialog.Value.FileDialogViewModel is Core.Interfaces.DialogInterfaces.IFileDialogCommonViewModel viewModel)
                    {
                        viewType = viewModel.GetViewType();
                        break;
                    }
                }
            }
            return viewType;
        }

        /// <summary>
        /// 表示タイプを取得する
        /// </summary>
        /// <param name="fileDialogType">以下の定数フィールドの取得に使用できる。<br/>
        /// <list type="bullet">
        /// <item><see cref="EnumManager.FILE_SAVE"/></item>
        /// <item><see cref="EnumManager.FILE_LOAD"/></item>
        /// <item><see cref="EnumManager.FILE_OPERATION"/></item>
        /// </list>
        /// </param>
        /// <returns>以下の列挙型。<br/>
        /// <list type="bullet">
        /// <item><see cref="EnumManager.ViewType.VIEW_LIST"/></item>
        /// <item><see cref="EnumManager.ViewType.VIEW_ICON"/></item>
        /// </list>
        /// </returns>
        public EnumManager.ViewType GetViewType(EnumManager.FileDialogType fileDialogType)
        {
            // Falls back to VIEW_LIST when no dialog answers or the value is not defined in the
            // enum.
            EnumManager.ViewType viewType = EnumManager.ViewType.VIEW_LIST;
            int viewInt = GetViewType((int)fileDialogType);
            if (Enum.IsDefined(typeof(EnumManager.ViewType), viewInt))
            {
                viewType = (EnumManager.ViewType)Enum.ToObject(typeof(EnumManager.ViewType), viewInt);
            }
            return viewType;
        }

        /// <summary>
        /// ファイルリストの表示タイプを設定する
        /// </summary>
        /// <param name="viewType">以下の定数フィールドの組合せで設定することができる。<br/>
        /// <list type="bullet">
        /// <item><see cref="EnumManager.VIEW_LIST"/></item>
        /// <item><see cref="EnumManager.VIEW_ICON"/></item>
        /// </list>
        /// </param>
        /// <param name="fileDialogType">以下の定数フィールドでの組合せで設定することができる。<br/>
        /// <list type="bullet">
        /// <item><see cref="EnumManager.FILE_SAVE"/></item>
        /// <item><see cref="EnumManager.FILE_LOAD"/></item>
        /// <item><see cref="EnumManager.FILE_OPERATION"/></item>
        /// </list>
        /// </param>
        public void SetViewType(int viewType, int fileDialogType)
        {
            foreach (var dialog in _dialogDic)
            {
                if ((int)dialog.Key == fileDialogType && dialog.Value.FileDialogViewModel != null)
                {
                    if (dialog.Value.FileDialogViewModel is Core.Interfaces.DialogInterfaces.IFileDialogCommonViewModel viewModel)
                    {
                        viewModel.SetViewType(viewType);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// ファイルリストの表示タイプを設定する
        /// </summary>
        /// <param name="viewType">以下の定数フィールドの取得に使用できる。<br/>
        /// <list type="bullet">
        /// <item><see cref="EnumManager.ViewType.VIEW_LIST"/></item>
        /// <item><see cref="EnumManager.ViewType.VIEW_ICON"/></item>
        /// </list>
        /// </param>
        /// <param name="fileDialogType">以下の定数フィールドでの組合せで設定することができる。<br/>
        /// <list type="bullet">
        /// <item><see cref="EnumManager.FILE_SAVE"/></item>
        /// <item><see cref="EnumManager.FILE_LOAD"/></item>
        /// <item><see cref="EnumManager.FILE_OPERATION"/></item>
        /// </list>
        /// </param>
        public void SetViewType(EnumManager.ViewType viewType, EnumManager.FileDialogType fileDialogType) => SetViewType((int)viewType, (int)fileDialogType);

        #endregion FileList view type

        #region File list file title

        /// <summary>
        /// ファイル名を取得する
        /// </summary>
        /// <param name="fileDialogType">以下の定数フィールドでの組み合わせを使用することができる。
        /// <list type="bullet">
        /// <item><see cref="EnumManager.FILE_SAVE"/></item>
        /// <item><see cref="EnumManager.FILE_LOAD"/></item>
        /// <item><see cref="EnumManager.FILE_OPERATION"/></item>
        /// </list>
        /// </param>
        /// <returns>ファイル名を示す文字列</returns>
        public string GetFileName(int fileDialogType)
        {
            string fileName = null;
            foreach (var dialog in _dialogDic)
            {
                if ((int)dialog.Key == fileDialogType && dialog.Value.FileDialogViewModel != null)
                {
                    if (dialog.Value.FileDialogViewModel is Core.Interfaces.DialogInterfaces.IFileDialogCommonViewModel viewModel)
                    {
                        fileName = viewModel.GetFileName();
                        break;
                    }
                }
            }
            return fileName;
        }

        /// <summary>
        /// ファイル名を取得する
        /// </summary>
        /// <param name="fileDialogType">以下の定数フィールドの取得に使用できる。<br/>
        /// <list type="bullet">
        /// <item><see cref="EnumManager.FILE_SAVE"/></item>
        /// <item><see cref="EnumManager.FILE_LOAD"/></item>
        /// <item><see cref="EnumManager.FILE_OPERATION"/></item>
        /// </list>
        /// </param>
        /// <returns>ファイル名を示す文字列</returns>
        public string GetFileName(EnumManager.FileDialogType fileDialogType) => GetFileName((int)fileDialogType);

        /// <summary>
        /// ファイル名バッファサイズを指定してファイル名を取得する。
        /// </summary>
        /// <param name="bufferSize">バッファサイズ</param>
        /// <param name="fileDialogType">以下の定数フィールドでの組み合わせを使用することができる。
        /// <list type="bullet">
        /// <item><see cref="EnumManager.FILE_SAVE"/></item>
        /// <item><see cref="EnumManager.FILE_LOAD"/></item>
        /// <item><see cref="EnumManager.FILE_OPERATION"/></item>
        /// </list>
        /// </param>
        /// <returns>ファイル名を示す文字列</returns>
        public string GetFileName(int bufferSize, int fileDialogType)
        {
            string fileName = null;
            foreach (var dialog in _dialogDic)
            {
                if ((int)dialog.Key == fileDialogType && dialog.Value.FileDialogViewModel != null)
                {
                    if (dialog.Value.FileDialogViewModel is Core.Interfaces.DialogInterfaces.IFileDialogCommonViewModel viewModel)
                    {
                        fileName = viewModel.GetFileName(bufferSize);
                        break;
                    }
                }
            }
            return fileName;
        }

        /// <summary>
        /// ファイル名バッファサイズを指定してファイル名を取得する。
        /// </summary>
        /// <param name="bufferSize">バッファサイズ</param>
        /// <param name="fileDialogType">以下の定数フィールドの取得に使用できる。<br/>
        /// <list type="bullet">
        /// <item><see cref="EnumManager.FILE_SAVE"/></item>
        /// <item><see cref="EnumManager.FILE_LOAD"/></item>
        /// <item><see cref="EnumManager.FILE_OPERATION"/></item>
        /// </list>
        /// </param>
        /// <returns>ファイル名を示す文字列</returns>
        public string GetFileName(int bufferSize, EnumManager.FileDialogType fileDialogType) => GetFileName(bufferSize, (int)fileDialogType);

        /// <summary>
        /// 選択トレースを取得する。
        /// </summary>
        /// <param name="fileDialogType">以下の定数フィールドの取得に使用できる。<br/>
        /// <list type="bullet">
        /// <item><see cref="EnumManager.FILE_SAVE"/></item>
        /// <item><see cref="EnumManager.FILE_LOAD"/></item>
        /// <item><see cref="EnumManager.FILE_OPERATION"/></item>
        /// </list>
        /// </param>
        /// <returns>トレースを示す数値</returns>
        public int GetSelectedTrace(EnumManager.FileDialogType fileDialogType) => GetSelectedTrace((int)fileDialogType);

        /// <summary>
        /// 選択トレースを取得する。
        /// </summary>
        /// <param name="fileDialogType">以下の定数フィールドでの組み合わせを使用することができる。
        /// <list type="bullet">
        /// <item><see cref="EnumManager.FILE_SAVE"/></item>
        /// <item><see cref="EnumManager.FILE_LOAD"/></item>
        /// <item><see cref="EnumManager.FILE_OPERATION"/></item>
        /// </list>
        /// </param>
        /// <returns>トレースを示す数値</returns>
        public int GetSelectedTrace(int fileDialogType)
        {
            int selectedTrace = -1;
            foreach (var dialog in _dialogDic)
            {
                if ((int)dialog.Key == fileDialogType && dialog.Value.FileDialogViewModel != null)
                {
                    if (dialog.Value.FileDialogViewModel is Core.Interfaces.DialogInterfaces.IFileSaveLoadDialogViewModel viewModel)
                    {
                        selectedTrace = viewModel.GetSelectedTrace();
                        break;
                    }
                }
            }
            return selectedTrace;
        }

        /// <summary>
        /// 選択トレースを変更する。
        /// </summary>
        /// <param name="selectedTrace">トレースを示す数値</param>
        /// <param name="fileDialogType">以下の定数フィールドの取得に使用できる。<br/>
        /// <list type="bullet">
        /// <item><see cref="EnumManager.FILE_SAVE"/></item>
        /// <item><see cref="EnumManager.FILE_LOAD"/></item>
        /// <item><see cref="EnumManager.FILE_OPERATION"/></item>
        /// </list>
        /// </param>
        public void SetSelectedTrace(int selectedTrace, EnumManager.FileDialogType fileDialogType) => SetSelectedTrace(selectedTrace, (int)fileDialogType);

        /// <summary>
        /// 選択トレースを変更する。
        /// </summary>
        /// <param name="selectedTrace">トレースを示す数値</param>
        /// <param name="fileDialogType">以下の定数フィールドでの組み合わせを使用することができる。
        /// <list type="bullet">
        /// <item><see cref="EnumManager.FILE_SAVE"/></item>
        /// <item><see cref="EnumManager.FILE_LOAD"/></item>
        /// <item><see cref="EnumManager.FILE_OPERATION"/></item>
        /// </list>
        /// </param>
        public void SetSelectedTrace(int selectedTrace, int fileDialogType)
        {
            foreach (var dialog in _dialogDic)
            {
                if ((int)dialog.Key == fileDialogType && dialog.Value.FileDialogViewModel != null)
                {
                    if (dialog.Value.FileDialogViewModel is Core.Interfaces.DialogInterfaces.IFileSaveLoadDialogViewModel viewModel)
                    {
                        viewModel.SetSelectedTrace(selectedTrace);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// ViewModelのファイルリストにアイテムの右クリックメニューにファイル拡張子を追加する。
        /// </summary>
        /// <param name="fileType">以下の定数フィールドの取得に使用できる。<br/>
        /// <list type="bullet">
        /// <item><see cref="EnumManager.FILE_ALL"/></item>
        /// <item><see cref="EnumManager.FILE_SETTING"/></item>
        /// <item><see cref="EnumManager.FILE_TRACE"/></item>
        /// <item><see cref="EnumManager.FILE_DATA"/></item>
        /// <item><see cref="EnumManager.FILE_PROGRAM"/></item>
        /// <item><see cref="EnumManager.FILE_GRAPHIC"/></item>
        /// </list>
        /// </param>
        /// <param name="fileDialogType">以下の定数フィールドで組み合わせを使用することができる。
        /// <list type="bullet">
        /// <item><see cref="EnumManager.FILE_SAVE"/></item>
        /// <item><see cref="EnumManager.FILE_LOAD"/></item>
        /// <item><see cref="EnumManager.FILE_OPERATION"/></item>
        /// </list>
        /// </param>
        public void AddItemType(EnumManager.FileType fileType, EnumManager.FileDialogType fileDialogType)
        {
            foreach (var dialog in _dialogDic.Values)
            {
                // Unlike the integer lookups, this one matches by the main-view runtime type, not
                // by the dictionary key.
                if (EnumManager.GetFileDialogMainViewType(fileDialogType) == dialog.GetType() && dialog.FileDialogViewModel != null)
                {
                    if (dialog.FileDialogViewModel is Core.Interfaces.DialogInterfaces.IFileSaveLoadDialogViewModel viewModel)
                    {
                        viewModel.AddItemType((int)fileType);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// ViewModelのファイルリストにアイテムの右クリックメニューにファイル拡張子を追加する。
        /// </summary>
        /// <param name="fileType">以下の定数フィールドの取得に使用できる。<br/>
        /// <list type="bullet">
        /// <item><see cref="EnumManager.FILE_ALL"/></item>
        /// <item><see cref="EnumManager.FILE_SETTING"/></item>
        /// <item><see cref="EnumManager.FILE_TRACE"/></item>
        /// <item><see cref="EnumManager.FILE_DATA"/></item>
        /// <item><see cref="EnumManager.FILE_PROGRAM"/></item>
        /// <item><see cref="EnumManager.FILE_GRAPHIC"/></item>
        /// </list>
        /// </param>
        /// <param name="fileDialogType">以下の定数フィールドで組み合わせを使用することができる。
        /// <list type="bullet">
        /// <item><see cref="EnumManager.FILE_SAVE"/></item>
        /// <item><see cref="EnumManager.FILE_LOAD"/></item>
        /// <item><see cref="EnumManager.FILE_OPERATION"/></item>
        /// </list>
        /// </param>
        public void AddItemType(int fileType, int fileDialogType)
        {
            // Both values must be defined in their enums, otherwise the call is ignored.
            if (Enum.IsDefined(typeof(EnumManager.FileType), fileType) && Enum.IsDefined(typeof(EnumManager.FileDialogType), fileDialogType))
            {
                AddItemType((EnumManager.FileType)Enum.ToObject(typeof(EnumManager.FileType), fileType), (EnumManager.FileDialogType)Enum.ToObject(typeof(EnumManager.FileDialogType), fileDialogType));
            }
        }

        /// <summary>
        /// 右クリックメニューのファイルタイプを取得する
        /// </summary>
        /// <param name="fileDialogType">以下の定数フィールドでの組み合わせを使用することができる。
        /// <list type="bullet">
        /// <item><see cref="EnumManager.FILE_SAVE"/></item>
        /// <item><see cref="EnumManager.FILE_LOAD"/></item>
        /// <item><see cref="EnumManager.FILE_OPERATION"/></item>
        /// </list>
        /// </param>
        /// <returns>以下の定数フィールドの取得に使用できる。<br/>
        /// <list type="bullet">
        /// <item><see cref="EnumManager.FILE_ALL"/></item>
        /// <item><see cref="EnumManager.FILE_SETTING"/></item>
        /// <item><see cref="EnumManager.FILE_TRACE"/></item>
        /// <item><see cref="EnumManager.FILE_DATA"/></item>
        /// <item><see cref="EnumManager.FILE_PROGRAM"/></item>
        /// <item><see cref="EnumManager.FILE_GRAPHIC"/></item>
        /// </list>
        /// </returns>
        public int GetFileType(int fileDialogType)
        {
            int fileType = -1;
            foreach (var dialog in _dialogDic)
            {
                if ((int)dialog.Key == fileDialogType && dialog.Value.FileDialogViewModel != null)
                {
                    if (dialog.Value.FileDialogViewModel is Core.Interfaces.DialogInterfaces.IFileSaveLoadDialogViewModel viewModel)
                    {
                        fileType = (int)viewModel.GetFileType();
                        break;
                    }
                }
            }
            return fileType;
        }

        /// <summary>
        /// 右クリックメニューのファイルタイプを取得する
        /// </summary>
        /// <param name="fileDialogType">以下の定数フィールド<br/>
        /// <list type="bullet">
        /// <item><see cref="EnumManager.FILE_SAVE"/></item>
        /// <item><see cref="EnumManager.FILE_LOAD"/></item>
        /// <item><see cref="EnumManager.FILE_OPERATION"/></item>
        /// </list>
        /// での組み合わせを使用することができる。
        /// </param>
        /// <returns>以下の列挙型。<br/>
        /// <list type="bullet">
        /// <item><see cref="EnumManager.FileType.FILE_ALL"/></item>
        /// <item><see cref="EnumManager.FileType.FILE_SETTING"/></item>
        /// <item><see cref="EnumManager.FileType.FILE_TRACE"/></item>
        /// <item><see cref="EnumManager.FileType.FILE_DATA"/></item>
        /// <item><see cref="EnumManager.FileType.FILE_PROGRAM"/></item>
        /// <item><see cref="EnumManager.FileType.FILE_GRAPHIC"/></item>
        /// </list>
        /// </returns>
        public EnumManager.FileType GetFileType(EnumManager.FileDialogType fileDialogType)
        {
            // Falls back to FILE_ALL when no dialog answers.
            EnumManager.FileType fileType = EnumManager.FileType.FILE_ALL;
            int fileTypeInt = GetFileType((int)fileDialogType);
            if (Enum.IsDefined(typeof(EnumManager.FileType), fileTypeInt))
            {
                fileType = (EnumManager.FileType)Enum.ToObject(typeof(EnumManager.FileType), fileTypeInt);
            }
            return fileType;
        }

        /// <summary>
        /// 右クリックメニューのファイルタイプを設定する
        /// </summary>
        /// <param name="fileType">以下の定数フィールドの組合せで設定することができる。<br/>
        /// <list type="bullet">
        /// <item><see cref="EnumManager.FILE_ALL"/></item>
        /// <item><see cref="EnumManager.FILE_SETTING"/></item>
        /// <item><see cref="EnumManager.FILE_TRACE"/></item>
        /// <item><see cref="EnumManager.FILE_DATA"/></item>
        /// <item><see cref="EnumManager.FILE_PROGRAM"/></item>
        /// <item><see cref="EnumManager.FILE_GRAPHIC"/></item>
        /// </list>
        /// </param>
        /// <param name="fileDialogType">以下の定数フィールドでの組み合わせを使用することができる。
        /// <list type="bullet">
        /// <item><see cref="EnumManager.FILE_SAVE"/></item>
        /// <item><see cref="EnumManager.FILE_LOAD"/></item>
        /// <item><see cref="EnumManager.FILE_OPERATION"/></item>
        /// </list>
        /// </param>
        public void SetFileType(int fileType, int fileDialogType)
        {
            foreach (var dialog in _dialogDic)
            {
                if ((int)dialog.Key == fileDialogType && dialog.Value.FileDialogViewModel != null)
                {
                    if (dialog.Value.FileDialogViewModel is Core.Interfaces.DialogInterfaces.IFileSaveLoadDialogViewModel viewModel)
                    {
                        viewModel.SetFileType(fileType);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// 右クリックメニューのファイルタイプを設定する
        /// </summary>
        /// <param name="fileType">以下の定数フィールドの取得に使用できる。<br/>
        /// <list type="bullet">
        /// <item><see cref="EnumManager.FILE_ALL"/></item>
        /// <item><see cref="EnumManager.FILE_SETTING"/></item>
        /// <item><see cref="EnumManager.FILE_TRACE"/></item>
        /// <item><see cref="EnumManager.FILE_DATA"/></item>
        /// <item><see cref="EnumManager.FILE_PROGRAM"/></item>
        /// <item><see cref="EnumManager.FILE_GRAPHIC"/></item>
        /// </list>
        /// </param>
        /// <param name="fileDialogType">以下の定数フィールドでの組み合わせを使用することができる。
        /// <list type="bullet">
        /// <item><see cref="EnumManager.FILE_SAVE"/></item>
        /// <item><see cref="EnumManager.FILE_LOAD"/></item>
        /// <item><see cref="EnumManager.FILE_OPERATION"/></item>
        /// </list>
        /// </param>
        public void SetFileType(EnumManager.FileType fileType, EnumManager.FileDialogType fileDialogType) => SetFileType((int)fileType, (int)fileDialogType);

        #endregion File list file title

        #region Preview for selected trace

        #region TraceModel

        public void SetTraceData(int trace, IntPtr tracePtr, int length, int traceFileType, int fileDialogType)
        {

            // A null pointer is ignored. The length must match the native buffer, because
            // Marshal.Copy reads exactly length bytes and a negative length throws before the try
            // block.
            if (tracePtr == IntPtr.Zero) { return; }
            byte[] traceBytes = new byte[length];
            Marshal.Copy(tracePtr, traceBytes, 0, length);
            try
            {
                SetTraceData(trace, traceBytes, length, traceFileType, fileDialogType);
            }
            catch (Exception ex)
            {
                // Errors while building the preview are only written to the console, so a bad
                // trace never reaches the firmware caller.
                Console.WriteLine(ex.Message);
            }
        }

        public void SetTraceData(int trace, byte[] traceBytes, int length, int traceFileType, int fileDialogType)
        {
            // プレビュー画面で使用するためのトレースデータ作成
            // 表示範囲はSetMeasAreaで設定された測定範囲情報を使用する
            if (traceBytes == null) { return; }

            foreach (var dialog in _dialogDic)
            {
                if ((int)dialog.Key == fileDialogType && dialog.Value.FileDialogViewModel != null)
                {
                    if (dialog.Value.FileDialogViewModel is Core.Interfaces.DialogInterfaces.IFileSaveLoadDialogViewModel viewModel)
                    {
                        var traceModel = new TraceModel();
                        // The trace is scaled with the range stored at the time of this call, so
                        // SetMeasArea must come first for the preview to use a new range.
                        traceModel.GenerateTraceData(traceBytes, length, traceFileType, _measInfo);
                        viewModel.SetTraceData(trace, traceModel);
                        break;
                    }
                }
            }
        }

        public void SetTraceData(int trace, byte[] traceBytes, int length, int traceFileType, EnumManager.FileDialogType fileDialogType)
            => SetTraceData(trace, traceBytes, length, traceFileType, (int)fileDialogType);

        #endregion TraceModel

        /// <summary>
        /// ファームウェアからから表示するデータの条件を受け取る
        /// </summary>
        /// <param name="measArea">表示するピーク波長が見るNMTを定数フィールド<see cref="EnumManager.NMT1"/>、<see cref="EnumManager.NMT2"/>から選択する
        /// </param>
        /// <param name="start">プレビュー画面上の表示向け開始波長値。</param>
        /// <param name="stop">プレビュー画面上の表示向け終了波長値</param>
        public void SetMeasArea(int measArea, double start, double stop)
        {
            // The range is stored before it is pushed out, so trace data set later uses the same
            // values as the open dialogs.
            _measInfo = new MeasInfo()
            {
                MeasArea = measArea,
                Start = start,
                Stop = stop,
            };

            // Requires CreateFileDialog first, because the path-select window is created there.
            _pathSelectedWindow.SetMeasArea(_measInfo);
            foreach (Core.Interfaces.DialogInterfaces.IFileDialogCommonMainView dialog in _dialogDic.Values)
            {
                dialog.SetMeasArea(_measInfo);
            }
        }

        #endregion Preview for selected trace

        #region Firmware SETTING

        #region Information

        public void SetModelParam(int model)
        {
            // The integer is cast without a range check, so a value not defined in ModelType is
            // stored as it is.
            ModelType = (EnumManager.ModelType)model;
            // The firmware trace wrapper gets the same model value, so the dialog and the wrapper
            // stay in step.
            OSACoreWrapper.WrapTraceData.SetModelType(model);
        }

        /// <summary>
        /// MsParamのMS_SerialNo値を文字列でAPIMangagerに設定する
        /// </summary>
        /// <param name="msCode">MsParamのMS_SerialNo値を文字列</param>
        public void SetMsCode(string msCode) => OSACoreWrapper.WrapTraceData.SetMsCode(msCode);

        #endregion Information

        #region Setting Tab All Trace Data Save

        /// <summary>
        /// トレースデータ（全データをtrace_Aに保存するか、トレースA・トレースB・トレースCに分けて保存するか）のどちらの保存なのかデータフォーマットを取得する。
        /// </summary>
        /// <returns>
        /// 以下の定数フィールドの取得に使用できる。<br/>
        /// <list type="bullet">
        /// <item><see cref="EnumManager.TRACEFORMAT_ABC"/></item>
        /// <item><see cref="EnumManager.TRACEFORMAT_A_TO_D"/></item>
        /// </list>
        /// </returns>
        public int GetAllTraceFormat()
        {
            int allTraceFormat = -1;
            // The save settings exist only in the save view model. -1 is returned before
            // CreateFileDialog has run.
            if (_save != null && _save.FileDialogViewModel != null)
            {
                if (_save.FileDialogViewModel is FileSaveDialogViewModel fileSaveDialogViewModel)
                {
                    allTraceFormat = fileSaveDialogViewModel.GetAllTraceFormat();
                }
            }
            return allTraceFormat;
        }

        /// <summary>
        /// トレースフォーマットデータ（全データをtrace_Aに保存するか、トレースA・トレースB・トレースCに分けて保存するか）のどちらの保存なのかデータフォーマットを取得する。
        /// </summary>
        /// <param name="traceFormat">
        /// 以下の列挙型を返す。
        /// <list type="bullet">
        /// <item><see cref="EnumManager.TraceFormat.TRACEFORMAT_ABC"/></item>
        /// <item><see cref="EnumManager.TraceFormat.TRACEFORMAT_A_TO_D"/></item>
        /// </list>
        /// </param>
        public void GetAllTraceFormat(out EnumManager.TraceFormat traceFormat)
        {
            int traceFormatIntType = GetAllTraceFormat();
            // An undefined value, including the -1 sentinel, is reported as TRACEFORMAT_ABC.
            traceFormat = Enum.IsDefined(typeof(EnumManager.TraceFormat), traceFormatIntType)
                ? (EnumManager.TraceFormat)Enum.ToObject(typeof(EnumManager.TraceFormat), traceFormatIntType)
                : EnumManager.TraceFormat.TRACEFORMAT_ABC;
        }

        #endregion Setting Tab All Trace Data Save

        #region Trace tab trace data

        /// <summary>
        /// 保存するトレースをトレースA（ポインタ1）に保存するか、トレースA・トレースB・トレースCに保存するかを取得する
        /// </summary>
        /// <returns>以下の定数フィールドの取得に使用できる。<br/>
        /// <list type="bullet">
        /// <item><see cref="EnumManager.TRACEFORMAT_A_TO_D"/></item>
        /// <item><see cref="EnumManager.TRACEFORMAT_ABC"/></item>
        /// </list>
        /// </returns>
        public int GetTraceFormat()
        {
            int traceFormat = -1;
            if (_save != null && _save.FileDialogViewModel != null)
            {
                if (_save.FileDialogViewModel is FileSaveDialogViewModel fileSaveDialogViewModel)
                {
                    traceFormat = fileSaveDialogViewModel.GetTraceFormat();
                }
            }
            return traceFormat;
        }

        /// <summary>
        /// 保存するトレースをトレースA（ポインタ1）に保存するか、トレースA・トレースB・トレースCに保存するかを取得する
        /// </summary>
        /// <param name="traceFormat">以下の列挙型の取得に使用できる。
        /// <list type="bullet">
        /// <item><see cref="EnumManager.TraceFormat.TRACEFORMAT_ABC"/></item>
        /// <item><see cref="EnumManager.TraceFormat.TRACEFORMAT_A_TO_D"/></item>
        /// </list>
        /// </param>
        public void GetTraceFormat(out EnumManager.TraceFormat traceFormat)
        {
            int traceFormatIntType = GetTraceFormat();
            // An undefined value, including the -1 sentinel, is reported as TRACEFORMAT_ABC.
            traceFormat = Enum.IsDefined(typeof(EnumManager.TraceFormat), traceFormatIntType)
                ? (EnumManager.TraceFormat)Enum.ToObject(typeof(EnumManager.TraceFormat), traceFormatIntType)
                : EnumManager.TraceFormat.TRACEFORMAT_ABC;
        }

        /// <summary>
        /// 全トレースデータの保存フォーマットを設定する
        /// </summary>
        /// <param name="traceFormat">以下の定数フィールドの組合せで設定することができる。<br/>
        /// <list type="bullet">
        /// <item><see cref="EnumManager.TraceFormat.TRACEFORMAT_A_TO_D"/></item>
        /// <item><see cref="EnumManager.TraceFormat.TRACEFORMAT_ABC"/></item>
        /// </list>
        /// </param>
        public void SetAllTraceFormat(EnumManager.TraceFormat traceFormat)
        {
            SetAllTraceFormat((int)traceFormat);
        }

        /// <summary>
        /// 全トレースデータの保存フォーマットを設定する
        /// </summary>
        /// <param name="traceFormat">以下の定数フィールドの組合せで設定することができる。<br/>
        /// <list type="bullet">
        /// <item><see cref="EnumManager.TRACEFORMAT_A_TO_D"/></item>
        /// <item><see cref="EnumManager.TRACEFORMAT_ABC"/></item>
        /// </list>
        /// </param>
        public void SetAllTraceFormat(int traceFormat)
        {
            if (_save != null && _save.FileDialogViewModel != null)
            {
                if (_save.FileDialogViewModel is FileSaveDialogViewModel fileSaveDialogViewModel)
                {
                    fileSaveDialogViewModel.SetAllTraceFormat(traceFormat);
                }
            }
        }

        /// <summary>
        /// 保存するトレースのフォーマットを設定する
        /// </summary>
        /// <param name="traceFormat">以下の定数フィールドの組合せでメソッドを設定することができる。<br/>
        /// <list type="bullet">
        /// <item><see cref="EnumManager.TRACEFORMAT_ABC"/></item>
        /// <item><see cref="EnumManager.TRACEFORMAT_A_TO_D"/></item>
        /// </list>
        /// </param>
        public void SetTraceFormat(EnumManager.TraceFormat traceFormat) => SetTraceFormat((int)traceFormat);

        /// <summary>
        /// 保存するトレースのフォーマットを設定する
        /// </summary>
        /// <param name="traceFormat">以下の定数フィールドの組合せでメソッドを設定することができる。<br/>
        /// <list type="bullet">
        /// <item><see cref="EnumManager.TRACEFORMAT_ABC"/></item>
        /// <item><see cref="EnumManager.TRACEFORMAT_A_TO_D"/></item>
        /// </list>
        /// </param>
        public void SetTraceFormat(int traceFormat)
        {
            if (_save != null && _save.FileDialogViewModel != null)
            {
                if (_save.FileDialogViewModel is FileSaveDialogViewModel fileSaveDialogViewModel)
                {
                    fileSaveDialogViewModel.SetTraceFormat(traceFormat);
                }
            }
        }

        #endregion Trace tab trace data

        #region Trace tab data file type

        /// <summary>
        /// 保存するデータファイルのタイプを取得する。
        /// </summary>
        /// <returns>以下の定数フィールドの取得に使用できる。<br/>
        /// <list type="bullet">
        /// <item><see cref="EnumManager.DATATYPE_BIN"/></item>
        /// <item><see cref="EnumManager.DATATYPE_CSV"/></item>
        /// </list>
        /// </returns>
        public int GetDataFileType()
        {
            int dataFileType = -1;
            if (_save != null && _save.FileDialogViewModel != null)
            {
                if (_save.FileDialogViewModel is FileSaveDialogViewModel fileSaveDialogViewModel)
                {
                    dataFileType = fileSaveDialogViewModel.GetDataFileType();
                }
            }
            return dataFileType;
        }

        /// <summary>
        /// 保存するデータファイルのタイプを取得する。
        /// </summary>
        /// <param name="dataFileType">以下の列挙型を返すことができる。
        /// <list type="bullet">
        /// <item><see cref="EnumManager.DataFileType.DATATYPE_BIN"/></item>
        /// <item><see cref="EnumManager.DataFileType.DATATYPE_CSV"/></item>
        /// </list>
        /// </param>
        public void GetDataFileType(out EnumManager.DataFileType dataFileType)
        {
            int intFileType = GetDataFileType();
            // An undefined value, including the -1 sentinel, is reported as DATATYPE_BIN.
            dataFileType = Enum.IsDefined(typeof(EnumManager.DataFileType), intFileType)
                ? (EnumManager.DataFileType)Enum.ToObject(typeof(EnumManager.DataFileType), intFileType)
                : EnumManager.DataFileType.DATATYPE_BIN;
        }

        /// <summary>
        /// 保存するデータファイルのタイプを設定する。
        /// </summary>
        /// <param name="dataFileType">以下の定数フィールドの組合せで設定することができる。<br/>
        /// <list type="bullet">
        /// <item><see cref="EnumManager.DataFileType.DATATYPE_BIN"/></item>
        /// <item><see cref="EnumManager.DataFileType.DATATYPE_CSV"/></item>
        /// </list>
        /// </param>
        public void SetDataFileType(EnumManager.DataFileType dataFileType) => SetDataFileType((int)dataFileType);

        /// <summary>
        /// 保存するデータファイルのタイプを設定する。
        /// </summary>
        /// <param name="dataFileType">以下の定数フィールドの組合せで設定することができる。<br/>
        /// <list type="bullet">
        /// <item><see cref="EnumManager.DataFileType.DATATYPE_BIN"/></item>
        /// <item><see cref="EnumManager.DataFileType.DATATYPE_CSV"/></item>
        /// </list>
        /// </param>
        public void SetDataFileType(int dataFileType)
        {
            if (_save != null && _save.FileDialogViewModel != null)
            {
                if (_save.FileDialogViewModel is FileSaveDialogViewModel fileSaveDialogViewModel)
                {
                    fileSaveDialogViewModel.SetDataFileType(dataFileType);
                }
            }
        }

        #endregion Trace tab data file type

        #region Trace tab asset

        /// <summary>
        /// 所定のアセットの有無を取得する。
        /// </summary>
        /// <param name="dataFileItem">データファイルアセットのタイプ。以下の定数フィールドから取得することができる。<br/>
        /// <list type="bullet">
        /// <item><see cref="EnumManager.DATA_FILE_ITEM_MEASURE"/></item>
        /// <item><see cref="EnumManager.DATA_FILE_ITEM_LINE"/></item>
        /// <item><see cref="EnumManager.DATA_FILE_ITEM_ANALYSIS"/></item>
        /// <item><see cref="EnumManager.DATA_FILE_ITEM_SEARCH"/></item>
        /// <item><see cref="EnumManager.DATA_FILE_ITEM_REFERENCE"/></item>
        /// <item><see cref="EnumManager.DATA_FILE_ITEM_COMPARE"/></item>
        /// <item><see cref="EnumManager.DATA_FILE_ITEM_WAVELENGTH_RANGE"/></item>
        /// </list>
        /// </param>
        /// <returns>有無を示す真偽値</returns>
        public bool GetDataFileItem(int dataFileItem)
        {
            // false is returned when the save dialog has not been created.
            bool isSaveObject = false; // デフォルト値を設定しておく
            if (_save != null && _save.FileDialogViewModel != null)
            {
                if (_save.FileDialogViewModel is FileSaveDialogViewModel fileSaveDialogViewModel)
                {
                    isSaveObject = fileSaveDialogViewModel.GetDataFileItem(dataFileItem);
                }
            }
            return isSaveObject;
        }

        /// <summary>
        /// 所定のアセットの有無を取得する。
        /// </summary>
        /// <param name="dataFileItem">データファイルアセットのタイプ。以下の定数フィールドからを取得することができる。<br/>
        /// <list type="bullet">
        /// <item><see cref="EnumManager.DataFileItem.DATA_FILE_ITEM_MEASURE"/></item>
        /// <item><see cref="EnumManager.DataFileItem.DATA_FILE_ITEM_LINE"/></item>
        /// <item><see cref="EnumManager.DataFileItem.DATA_FILE_ITEM_ANALYSIS"/></item>
        /// <item><see cref="EnumManager.DataFileItem.DATA_FILE_ITEM_SEARCH"/></item>
        /// <item><see cref="EnumManager.DataFileItem.DATA_FILE_ITEM_REFERENCE"/></item>
        /// <item><see cref="EnumManager.DataFileItem.DATA_FILE_ITEM_COMPARE"/></item>
        /// <item><see cref="EnumManager.DataFileItem.DATA_FILE_ITEM_WAVELENGTH_RANGE"/></item>
        /// </list>
        /// </param>
        /// <returns>有無を示す真偽値</returns>
        public bool GetDataFileItem(EnumManager.DataFileItem dataFileItem) => GetDataFileItem((int)dataFileItem);

        /// <summary>
        /// 所定のアセットの有無を設定する。
        /// </summary>
        /// <param name="dataFileItem">データファイルアセットのタイプ。以下の定数フィールドから設定することができる。<br/>
        /// <list type="bullet">
        /// <item><see cref="EnumManager.DATA_FILE_ITEM_MEASURE"/></item>
        /// <item><see cref="EnumManager.DATA_FILE_ITEM_LINE"/></item>
        /// <item><see cref="EnumManager.DATA_FILE_ITEM_ANALYSIS"/></item>
        /// <item><see cref="EnumManager.DATA_FILE_ITEM_SEARCH"/></item>
        /// <item><see cref="EnumManager.DATA_FILE_ITEM_REFERENCE"/></item>
        /// <item><see cref="EnumManager.DATA_FILE_ITEM_COMPARE"/></item>
        /// <item><see cref="EnumManager.DATA_FILE_ITEM_WAVELENGTH_RANGE"/></item>
        /// </list>
        /// </param>
        /// <param name="isSaveObject">有無を示す真偽値</param>
        public void SetDataFileItem(int dataFileItem, bool isSaveObject)
        {
            if (_save != null && _save.FileDialogViewModel != null)
            {
                if (_save.FileDialogViewModel is FileSaveDialogViewModel fileSaveDialogViewModel)
                {
                    fileSaveDialogViewModel.SetDataFileItem(dataFileItem, isSaveObject);
                }
            }
        }

        /// <summary>
        /// 所定のアセットの有無を設定する。
        /// </summary>
        /// <param name="dataFileItem">データファイルアセットのタイプ。以下の定数フィールドから設定することができる。<br/>
        /// <list type="bullet">
        /// <item><see cref="EnumManager.DataFileItem.DATA_FILE_ITEM_MEASURE"/></item>
        /// <item><see cref="EnumManager.DataFileItem.DATA_FILE_ITEM_LINE"/></item>
        /// <item><see cref="EnumManager.DataFileItem.DATA_FILE_ITEM_ANALYSIS"/></item>
        /// <item><see cref="EnumManager.DataFileItem.DATA_FILE_ITEM_SEARCH"/></item>
        /// <item><see cref="EnumManager.DataFileItem.DATA_FILE_ITEM_REFERENCE"/></item>
        /// <item><see cref="EnumManager.DataFileItem.DATA_FILE_ITEM_COMPARE"/></item>
        /// <item><see cref="EnumManager.DataFileItem.DATA_FILE_ITEM_WAVELENGTH_RANGE"/></item>
        /// </list>
        /// </param>
        /// <param name="isSaveObject">有無を示す真偽値</param>
        public void SetDataFileItem(EnumManager.DataFileItem dataFileItem, bool isSaveObject) => SetDataFileItem((int)dataFileItem, isSaveObject);

        #endregion Trace tab asset

        #region Trace tab quantity

        /// <summary>
        /// 保存するデータファイルの書込み方法タイプを取得する。
        /// </summary>
        /// <returns>以下の定数フィールドを返すことができる。<br/>
        /// <list type="bullet">
        /// <item><see cref="EnumManager.DataFileWriteMode.WRITEMODE_ADD_FILE"/></item>
        /// <item><see cref="EnumManager.DataFileWriteMode.WRITEMODE_OVER_WRITE"/></item>
        /// </list>
        /// </returns>
        public int GetDataFileWriteMode()
        {
            int dataFileWriteMode = -1;
            if (_save != null && _save.FileDialogViewModel != null)
            {
                if (_save.FileDialogViewModel is FileSaveDialogViewModel fileSaveDialogViewModel)
                {
                    dataFileWriteMode = (int)fileSaveDialogViewModel.GetDataFileWriteMode();
                }
            }
            return dataFileWriteMode;
        }

        /// <summary>
        /// 保存するデータファイルの書込モードを取得する。
        /// </summary>
        /// <param name="dataFileWriteMode">以下の列挙型を返すことができる。<br/>
        /// <list type="bullet">
        /// <item><see cref="EnumManager.DataFileWriteMode.WRITEMODE_ADD_FILE"/></item>
        /// <item><see cref="EnumManager.DataFileWriteMode.WRITEMODE_OVER_WRITE"/></item>
        /// </list>
        /// </param>
        public void GetDataFileWriteMode(out EnumManager.DataFileWriteMode dataFileWriteMode)
        {
            int intWriteMode = GetDataFileWriteMode();
            // An undefined value, including the -1 sentinel, is reported as WRITEMODE_OVER_WRITE.
            dataFileWriteMode = Enum.IsDefined(typeof(EnumManager.DataFileWriteMode), intWriteMode)
                ? (EnumManager.DataFileWriteMode)Enum.ToObject(typeof(EnumManager.DataFileWriteMode), intWriteMode)
                : EnumManager.DataFileWriteMode.WRITEMODE_OVER_WRITE;
        }

        /// <summary>
        /// 保存するデータファイルの書込モードを設定する。
        /// </summary>
        /// <param name="dataFileWriteMode">以下の定数フィールドから設定することができる。<br/>
        /// <list type="bullet">
        /// <item><see cref="EnumManager.DataFileWriteMode.WRITEMODE_ADD_FILE"/></item>
        /// <item><see cref="EnumManager.DataFileWriteMode.WRITEMODE_OVER_WRITE"/></item>
        /// </list>
        /// </param>
        public void SetDataFileWriteMode(int dataFileWriteMode)
        {
            if (_save != null && _save.FileDialogViewModel != null)
            {
                if (_save.FileDialogViewModel is FileSaveDialogViewModel fileSaveDialogViewModel)
                {
                    fileSaveDialogViewModel.SetDataFileWriteMode(dataFileWriteMode);
                }
            }
        }

        /// <summary>
        /// 保存するデータファイルの書込モードを設定する。
        /// </summary>
        /// <param name="dataFileWriteMode">以下の列挙型から設定することができる。<br/>
        /// <list type="bullet">
        /// <item><see cref="EnumManager.DataFileWriteMode.WRITEMODE_ADD_FILE"/></item>
        /// <item><see cref="EnumManager.DataFileWriteMode.WRITEMODE_OVER_WRITE"/></item>
        /// </list>
        /// </param>
        public void SetDataFileWriteMode(EnumManager.DataFileWriteMode dataFileWriteMode) => SetDataFileWriteMode((int)dataFileWriteMode);

        #endregion Trace tab quantity

        #region Trace tab graphics

        /// <summary>
        /// 設定されているグラフィック保存のタイプを取得する。
        /// </summary>
        /// <returns>以下の定数フィールドを返すことが出来る。<br/>
        /// <list type="bullet">
        /// <item><see cref="EnumManager.COLOR_MODE_COLOR"/></item>
        /// <item><see cref="EnumManager.COLOR_MODE_MONO"/></item>
        /// </list>
        /// </returns>
        public int GetGraphicMode()
        {
            int graphicMode = -1;
            if (_save != null && _save.FileDialogViewModel != null)
            {
                if (_save.FileDialogViewModel is FileSaveDialogViewModel fileSaveDialogViewModel)
                {
                    graphicMode = fileSaveDialogViewModel.GetGraphicMode();
                }
            }
            return graphicMode;
        }

        /// <summary>
        /// 設定されているグラフィックのタイプを取得する。
        /// </summary>
        /// <param name="graphicMode">以下の列挙型を返すことが出来る。
        /// <list type="bullet">
        /// <item><see cref="EnumManager.ColorMode.COLOR_MODE_COLOR"/></item>
        /// <item><see cref="EnumManager.ColorMode.COLOR_MODE_MONO"/></item>
        /// </list>
        /// </param>
        public void GetGraphicMode(out EnumManager.ColorMode graphicMode)
        {
            int intGraphicMode = GetGraphicMode();
            // An undefined value, including the -1 sentinel, is reported as COLOR_MODE_COLOR.
            graphicMode = Enum.IsDefined(typeof(EnumManager.ColorMode), intGraphicMode)
                ? (EnumManager.ColorMode)Enum.ToObject(typeof(EnumManager.ColorMode), intGraphicMode)
                : EnumManager.ColorMode.COLOR_MODE_COLOR;
        }

        /// <summary>
        /// グラフィック保存のタイプを設定する。
        /// </summary>
        /// <param name="graphicMode">以下の定数フィールドから設定することが出来る。<br/>
        /// <list type="bullet">
        /// <item><see cref="EnumManager.COLOR_MODE_COLOR"/></item>
        /// <item><see cref="EnumManager.COLOR_MODE_MONO"/></item>
        /// </list>
        /// </param>
        public void SetGraphicMode(int graphicMode)
        {
            if (_save != null && _save.FileDialogViewModel != null)
            {
                if (_save.FileDialogViewModel is FileSaveDialogViewModel fileSaveDialogViewModel)
                {
                    fileSaveDialogViewModel.SetGraphicMode(graphicMode);
                }
            }
        }

        /// <summary>
        /// グラフィック保存のタイプを設定する。
        /// </summary>
        /// <param name="graphicMode">以下の列挙型から設定することが出来る。<br/>
        /// <list type="bullet">
        /// <item><see cref="EnumManager.ColorMode.COLOR_MODE_COLOR"/></item>
        /// <item><see cref="EnumManager.ColorMode.COLOR_MODE_MONO"/></item>
        /// </list>
        /// </param>
        public void SetGraphicMode(EnumManager.ColorMode graphicMode) => SetGraphicMode((int)graphicMode);

        /// <summary>
        /// グラフィックファイルの保存形式を取得する。
        /// </summary>
        /// <returns>以下の定数フィールドを返すことができる。<br/>
        /// <list type="bullet">
        /// <item><see cref="EnumManager.GRAPHIC_BMP"/></item>
        /// <item><see cref="EnumManager.GRAPHIC_JPEG"/></item>
        /// <item><see cref="EnumManager.GRAPHIC_GIF"/></item>
        /// <item><see cref="EnumManager.GRAPHIC_PNG"/></item>
        /// <item><see cref="EnumManager.GRAPHIC_TIFF"/></item>
        /// </list>
        /// </returns>
        public int GetGraphicFormat()
        {
            int graphicFormat = -1;
            if (_save != null && _save.FileDialogViewModel != null)
            {
                if (_save.FileDialogViewModel is FileSaveDialogViewModel fileSaveDialogViewModel)
                {
                    graphicFormat = fileSaveDialogViewModel.GetGraphicFormat();
                }
            }
            return graphicFormat;
        }

        /// <summary>
        /// グラフィックファイルの保存形式を取得する。
        /// </summary>
        /// <param name="graphicFormat">以下の列挙型が得られることができる。<br/>
        /// <list type="bullet">
        /// <item><see cref="EnumManager.GraphicFormat.GRAPHIC_BMP"/></item>
        /// <item><see cref="EnumManager.GraphicFormat.GRAPHIC_JPEG"/></item>
        /// <item><see cref="EnumManager.GraphicFormat.GRAPHIC_GIF"/></item>
        /// <item><see cref="EnumManager.GraphicFormat.GRAPHIC_PNG"/></item>
        /// <item><see cref="EnumManager.GraphicFormat.GRAPHIC_TIFF"/></item>
        /// </list>
        /// </param>
        public void GetGraphicFormat(out EnumManager.GraphicFormat graphicFormat)
        {
            int intGraphicFormat = GetGraphicFormat();
            // An undefined value, including the -1 sentinel, is reported as GRAPHIC_BMP.
            graphicFormat = Enum.IsDefined(typeof(EnumManager.GraphicFormat), intGraphicFormat)
                ? (EnumManager.GraphicFormat)Enum.ToObject(typeof(EnumManager.GraphicFormat), intGraphicFormat)
                : EnumManager.GraphicFormat.GRAPHIC_BMP;
        }

        /// <summary>
        /// グラフィックファイルの保存形式を設定する。
        /// </summary>
        /// <param name="graphicFormat">以下の定数フィールドから指定することができる。<br/>
        /// <list type="bullet">
        /// <item><see cref="EnumManager.GRAPHIC_BMP"/></item>
        /// <item><see cref="EnumManager.GRAPHIC_JPEG"/></item>
        /// <item><see cref="EnumManager.GRAPHIC_GIF"/></item>
        /// <item><see cref="EnumManager.GRAPHIC_PNG"/></item>
        /// <item><see cref="EnumManager.GRAPHIC_TIFF"/></item>
        /// </list>
        /// </param>
        public void SetGraphicFormat(int graphicFormat)
        {
            if (_save != null && _save.FileDialogViewModel != null)
            {
                if (_save.FileDialogViewModel is FileSaveDialogViewModel fileSaveDialogViewModel)
                {
                    fileSaveDialogViewModel.SetGraphicFormat(graphicFormat);
                }
            }
        }

        /// <summary>
        /// グラフィックファイルの保存形式を設定する。
        /// </summary>
        /// <param name="graphicFormat">以下の列挙型を指定することができる。<br/>
        /// <list type="bullet">
        /// <item><see cref="EnumManager.GraphicFormat.GRAPHIC_BMP"/></item>
        /// <item><see cref="EnumManager.GraphicFormat.GRAPHIC_JPEG"/></item>
        /// <item><see cref="EnumManager.GraphicFormat.GRAPHIC_GIF"/></item>
        /// <item><see cref="EnumManager.GraphicFormat.GRAPHIC_PNG"/></item>
        /// <item><see cref="EnumManager.GraphicFormat.GRAPHIC_TIFF"/></item>
        /// </list>
        /// </param>
        public void SetGraphicFormat(EnumManager.GraphicFormat graphicFormat) => SetGraphicFormat((int)graphicFormat);

        #endregion Trace tab graphics

        #region Trace tab file

        /// <summary>
        /// ファイルの連番形式の保存形式を取得する。
        /// </summary>
        /// <returns>以下の定数フィールドを返すことができる。<br/>
        /// <list type="bullet">
        /// <item><see cref="EnumManager.AUTONAME_USER"/></item>
        /// <item><see cref="EnumManager.AUTONAME_AUTO_NAME_1"/></item>
        /// <item><see cref="EnumManager.AUTONAME_AUTO_NAME_2"/></item>
        /// <item><see cref="EnumManager.AUTONAME_AUTO_NAME_3"/></item>
        /// <item><see cref="EnumManager.AUTONAME_AUTO_NAME_4"/></item>
        /// <item><see cref="EnumManager.AUTONAME_AUTO_NAME_5"/></item>
        /// <item><see cref="EnumManager.AUTONAME_AUTO_NAME_6"/></item>
        /// <item><see cref="EnumManager.AUTONAME_AUTO_NAME_7"/></item>
        /// <item><see cref="EnumManager.AUTONAME_AUTO_NAME_8"/></item>
        /// </list>
        /// </returns>
        public int GetAutoName()
        {
            int autoName = -1;
            if (_save != null && _save.FileDialogViewModel != null)
            {
                if (_save.FileDialogViewModel is FileSaveDialogViewModel fileSaveDialogViewModel)
                {
                    autoName = fileSaveDialogViewModel.GetAutoName();
                }
            }
            return autoName;
        }

        /// <summary>
        /// ファイルの連番形式の保存形式を取得する。
        /// </summary>
        /// <param name="autoName">以下の列挙型から設定することができる。<br/>
        /// <list type="bullet">
        /// <item><see cref="EnumManager.AutoName.AUTONAME_USER"/></item>
        /// <item><see cref="EnumManager.AutoName.AUTONAME_AUTO_NAME_1"/></item>
        /// <item><see cref="EnumManager.AutoName.AUTONAME_AUTO_NAME_2"/></item>
        /// <item><see cref="EnumManager.AutoName.AUTONAME_AUTO_NAME_3"/></item>
        /// <item><see cref="EnumManager.AutoName.AUTONAME_AUTO_NAME_4"/></item>
        /// <item><see cref="EnumManager.AutoName.AUTONAME_AUTO_NAME_5"/></item>
        /// <item><see cref="EnumManager.AutoName.AUTONAME_AUTO_NAME_6"/></item>
        /// <item><see cref="EnumManager.AutoName.AUTONAME_AUTO_NAME_7"/></item>
        /// <item><see cref="EnumManager.AutoName.AUTONAME_AUTO_NAME_8"/></item>
        /// </list>
        /// </param>
        public void GetAutoName(out EnumManager.AutoName autoName)
        {
            int intAutoName = GetAutoName();
            // An undefined value, including the -1 sentinel, is reported as AUTONAME_USER.
            autoName = System.Enum.IsDefined(typeof(EnumManager.AutoName), intAutoName)
                ? (EnumManager.AutoName)System.Enum.ToObject(typeof(EnumManager.AutoName), intAutoName)
                : EnumManager.AutoName.AUTONAME_USER;
        }

        /// <summary>
        /// ファイルの連番形式の保存形式を設定する
        /// </summary>
        /// <param name="autoName">以下の定数フィールドから設定することができる。<br/>
        /// <list type="bullet">
        /// <item><see cref="EnumManager.AUTONAME_USER"/></item>
        /// <item><see cref="EnumManager.AUTONAME_AUTO_NAME_1"/></item>
        /// <item><see cref="EnumManager.AUTONAME_AUTO_NAME_2"/></item>
        /// <item><see cref="EnumManager.AUTONAME_AUTO_NAME_3"/></item>
        /// <item><see cref="EnumManager.AUTONAME_AUTO_NAME_4"/></item>
        /// <item><see cref="EnumManager.AUTONAME_AUTO_NAME_5"/></item>
        /// <item><see cref="EnumManager.AUTONAME_AUTO_NAME_6"/></item>
        /// <item><see cref="EnumManager.AUTONAME_AUTO_NAME_7"/></item>
        /// <item><see cref="EnumManager.AUTONAME_AUTO_NAME_8"/></item>
        /// </list>
        /// </param>
        public void SetAutoName(int autoName)
        {
            if (_save != null && _save.FileDialogViewModel != null)
            {
                if (_save.FileDialogViewModel is FileSaveDialogViewModel fileSaveDialogViewModel)
                {
                    fileSaveDialogViewModel.SetAutoName(autoName);
                }
            }
        }

        /// <summary>
        /// ファイルの連番形式の保存形式を設定する
        /// </summary>
        /// <param name="autoName">以下の列挙型から設定することができる。<br/>
        /// <list type="bullet">
        /// <item><see cref="EnumManager.AutoName.AUTONAME_USER"/></item>
        /// <item><see cref="EnumManager.AutoName.AUTONAME_AUTO_NAME_1"/></item>
        /// <item><see cref="EnumManager.AutoName.AUTONAME_AUTO_NAME_2"/></item>
        /// <item><see cref="EnumManager.AutoName.AUTONAME_AUTO_NAME_3"/></item>
        /// <item><see cref="EnumManager.AutoName.AUTONAME_AUTO_NAME_4"/></item>
        /// <item><see cref="EnumManager.AutoName.AUTONAME_AUTO_NAME_5"/></item>
        /// <item><see cref="EnumManager.AutoName.AUTONAME_AUTO_NAME_6"/></item>
        /// <item><see cref="EnumManager.AutoName.AUTONAME_AUTO_NAME_7"/></item>
        /// <item><see cref="EnumManager.AutoName.AUTONAME_AUTO_NAME_8"/></item>
        /// </list>
        /// </param>
        public void SetAutoName(EnumManager.AutoName autoName) => SetAutoName((int)autoName);

        /// <summary>
        /// 現在保存しようとする種類を取得する
        /// </summary>
        /// <returns>以下の定数のフィールドを返すことができる。<br/>
        /// <list type="bullet">
        /// <item><see cref="EnumManager.FILE_TRACE"/></item>
        /// <item><see cref="EnumManager.FILE_DATA"/></item>
        /// <item><see cref="EnumManager.FILE_PROGRAM"/></item>
        /// <item><see cref="EnumManager.FILE_GRAPHIC"/></item>
        /// </list>
        /// </returns>
        public int GetSaveType()
        {
            int saveType = -1;
            if (_save != null && _save.FileDialogViewModel != null)
            {
                if (_save.FileDialogViewModel is FileSaveDialogViewModel fileSaveDialogViewModel)
                {
                    saveType = fileSaveDialogViewModel.GetSaveType();
                }
            }
            return saveType;
        }

        /// <summary>
        /// 現在保存をしようとしている種類を取得する
        /// </summary>
        /// <param name="fileType">以下の定数フィールドから設定することができる<br/>
        /// <list type="bullet">
        /// <item><see cref="EnumManager.FILE_TRACE"/></item>
        /// <item><see cref="EnumManager.FILE_DATA"/></item>
        /// <item><see cref="EnumManager.FILE_PROGRAM"/></item>
        /// <item><see cref="EnumManager.FILE_GRAPHIC"/></item>
        /// </list>
        /// </param>
        public void GetSaveType(out EnumManager.FileType fileType)
        {
            int intFileType = GetSaveType();
            // An undefined value, including the -1 sentinel, is reported as FILE_ALL.
            fileType = Enum.IsDefined(typeof(EnumManager.FileType), intFileType)
                ? (EnumManager.FileType)Enum.ToObject(typeof(EnumManager.FileType), intFileType)
                : EnumManager.FileType.FILE_ALL;
        }

        /// <summary>
        /// 波形情報を保存先に渡す
        /// </summary>
        /// <param name="trace">以下の定数フィールドから設定することができる。<br/>
        /// <list type="bullet">
        /// <item><see cref="EnumManager.TRACEA"/></item>
        /// <item><see cref="EnumManager.TRACEB"/></item>
        /// <item><see cref="EnumManager.TRACEC"/></item>
        /// </list>
        /// </param>
        /// <param name="settingPtr">波形ファイルのポインタ</param>
        /// <param name="length">波形ファイルの長さ</param>
        /// <param name="traceFileType">取得する予定の波形ファイルの保存タイプ<br/>
        /// <list type="bullet">
        /// <item><see cref="EnumManager.TRACEFORMAT_A_TO_D"/></item>
        /// <item><see cref="EnumManager.TRACEFORMAT_ABC"/></item>
        /// </list>
        /// </param>
        public void SetSettingData(int trace, IntPtr settingPtr, int length, int traceFileType)
        {
            // A null pointer returns at once.
            if (settingPtr == IntPtr.Zero) { return; }

            if (_save != null && _save.FileDialogViewModel != null)
            {
                if (_save.FileDialogViewModel is FileSaveDialogViewModel fileSaveDialogViewModel)
                {
                }
            }
        }

        /// <summary>
        /// グラフィックデータを保存先に送る
        /// </summary>
        /// <param name="colorMode">以下の定数フィールドから設定することができる。<br/>
        /// <list type="bullet">
        /// <item><see cref="EnumManager.COLOR_MODE_COLOR"/></item>
        /// <item><see cref="EnumManager.COLOR_MODE_MONO"/></item>
        /// </list>
        /// </param>
        /// <param name="graphicsPtr">グラフィックファイルのポインタ</param>
        /// <param name="length">グラフィックファイルの長さ</param>
        public void SetGraphicsData(int colorMode, IntPtr graphicsPtr, int length)
        {
            if (graphicsPtr == IntPtr.Zero) { return; }

            // A colour mode that is not defined in ColorMode skips decoding completely.
            if (Enum.IsDefined(typeof(EnumManager.ColorMode), colorMode))
            {
                EnumManager.ColorMode targetColorMode = (EnumManager.ColorMode)Enum.ToObject(typeof(EnumManager.ColorMode), colorMode);
                // The bytes are copied into managed memory first, because the native buffer
                // belongs to the caller. The length must match that buffer exactly.
                byte[] graphicsBytes = new byte[length];
                Marshal.Copy(graphicsPtr, graphicsBytes, 0, length);
                using (MemoryStream ms = new MemoryStream(graphicsBytes))
                {
                    // GDI+ needs the source stream to stay open for as long as a Bitmap built from
                    // it is in use. The stream is disposed right after the call below, so the save
                    // view model must use the image before this method returns.
                    Bitmap graphics = new Bitmap(ms);
                    SetGraphicsData(targetColorMode, graphics);
                }
            }
        }

        /// <summary>
        /// グラフィックデータを保存先に送る
        /// </summary>
        /// <param name="colorMode">以下の定数フィールドから設定することができる。<br/>
        /// <list type="bullet">
        /// <item><see cref="EnumManager.COLOR_MODE_COLOR"/></item>
        /// <item><see cref="EnumManager.COLOR_MODE_MONO"/></item>
        /// </list>
        /// </param>
        /// <param name="graphics">グラフィックファイル</param>
        public void SetGraphicsData(int colorMode, Bitmap graphics)
        {
            if (Enum.IsDefined(typeof(EnumManager.ColorMode), colorMode))
            {
                EnumManager.ColorMode targetColorMode = (EnumManager.ColorMode)Enum.ToObject(typeof(EnumManager.ColorMode), colorMode);
                SetGraphicsData(targetColorMode, graphics);
            }
        }

        /// <summary>
        /// グラフィックデータを保存先に送る
        /// </summary>
        /// <param name="colorMode">以下の列挙型から設定することができる。<br/>
        /// <list type="bullet">
        /// <item><see cref="EnumManager.ColorMode.COLOR_MODE_COLOR"/></item>
        /// <item><see cref="EnumManager.ColorMode.COLOR_MODE_MONO"/></item>
        /// </list>
        /// </param>
        /// <param name="graphics">グラフィックファイル</param>
        public void SetGraphicsData(EnumManager.ColorMode colorMode, Bitmap graphics)
        {
            if (_save != null && _save.FileDialogViewModel != null)
            {
                if (_save.FileDialogViewModel is FileSaveDialogViewModel fileSaveDialogViewModel)
                {
                    // The bitmap is disposed right after it is handed over, so the view model must
                    // copy or use it during this call. When the save dialog is missing, the bitmap
                    // is not disposed here.
                    fileSaveDialogViewModel.SetGraphicsData(colorMode, graphics);
                    // dispose 処理もダイアログ側でやっておきます。
                    graphics.Dispose();
                }
            }
        }

        #endregion Trace tab file

        #region Program tab

        public void SetProgramData(int fileDialogType, int no, int active, string label)
        {
            foreach (var dialog in _dialogDic)
            {
                if ((int)dialog.Key == fileDialogType && dialog.Value.FileDialogViewModel != null)
                {
                    if (dialog.Value.FileDialogViewModel is Core.Interfaces.DialogInterfaces.IFileSaveLoadDialogViewModel viewModel)
                    {
                        viewModel.SetProgramData(no, active, label);
                        break;
                    }
                }
            }
        }

        #endregion Program tab
        #endregion Firmware SETTING

        #region Firmware LOAD

        #region Open Dialogbox -> file type

        /// <summary>
        /// LoadFileDialogが受け取る種別を取得する
        /// </summary>
        /// <returns>以下の定数フィールドの取得に使用できる。<br/>
        /// <list type="bullet">
        /// <item><see cref="EnumManager.FILE_ALL"/></item>
        /// <item><see cref="EnumManager.FILE_SETTING"/></item>
        /// <item><see cref="EnumManager.FILE_TRACE"/></item>
        /// <item><see cref="EnumManager.FILE_DATA"/></item>
        /// <item><see cref="EnumManager.FILE_PROGRAM"/></item>
        /// <item><see cref="EnumManager.FILE_GRAPHIC"/></item>
        /// </list>
        /// </returns>
        /// <remarks>
        /// 具体的な扱いは、FileTypeの列挙数によって異なる。<br/><br/>
        /// 
        /// FILE_ALL : ファイルの種類を隠さずにすべて表示する。<br/>
        /// FILE_SETTING : .setファイルを表示する。<br/>
        /// FILE_TRACE : .dat, .csv, .biファイルを表示する。<br/>
        /// FILE_DATA : .bin, .csv, .datファイルを表示する。<br/>
        /// FILE_PROGRAM : .set, .osb, .prg, .txt, .prmファイルを表示する。<br/>
        /// FILE_GRAPHIC : .bmp, .jpg, .jpeg, .jpe, .png, .gif, .emfファイルを表示する。<br/>
        /// </remarks>
        public int GetLoadType()
        {
            int loadType = -1;
            if (_load != null && _load.FileDialogViewModel != null)
            {
                if (_load.FileDialogViewModel is FileLoadDialogViewModel fileLoadDialogViewModel)
                {
                    loadType = fileLoadDialogViewModel.GetLoadType();
                }
            }
            return loadType;
        }

        /// <summary>
        /// LoadFileDialogが受け取る種別を取得する
        /// </summary>
        /// <param name="fileType">以下の列挙型を返すことができる。<br/>
        /// <list type="bullet">
        /// <item><see cref="EnumManager.FileType.FILE_ALL"/></item>
        /// <item><see cref="EnumManager.FileType.FILE_SETTING"/></item>
        /// <item><see cref="EnumManager.FileType.FILE_TRACE"/></item>
        /// <item><see cref="EnumManager.FileType.FILE_DATA"/></item>
        /// <item><see cref="EnumManager.FileType.FILE_PROGRAM"/></item>
        /// <item><see cref="EnumManager.FileType.FILE_GRAPHIC"/></item>
        /// </list>
        /// </param>
        /// <remarks>
        /// 具体的な扱いは、<see cref="EnumManager.FileType"/>の列挙数によって異なる。<br/><br/>
        /// 
        /// <see cref="EnumManager.FileType.FILE_ALL"/>: ファイルの種類を隠さずにすべて表示する。<br/>
        /// <see cref="EnumManager.FileType.FILE_SETTING"/>: .setファイルを表示する。<br/>
        /// <see cref="EnumManager.FileType.FILE_TRACE"/>: .dat, .csv, .biファイルを表示する。<br/>
        /// <see cref="EnumManager.FileType.FILE_DATA"/>: .bin, .csv, .datファイルを表示する。<br/>
        /// <see cref="EnumManager.FileType.FILE_PROGRAM"/>: .set, .osb, .prg, .txt, .prmファイルを表示する。<br/>
        /// <see cref="EnumManager.FileType.FILE_GRAPHIC"/>: .bmp, .jpg, .jpeg, .jpe, .png, .gif, .emfファイルを表示する。<br/>
        /// </remarks>
        public void GetLoadType(out EnumManager.FileType fileType)
        {
            int intFileType = GetLoadType();
            // An undefined value, including the -1 sentinel, is reported as FILE_ALL.
            fileType = Enum.IsDefined(typeof(EnumManager.FileType), intFileType)
                ? (EnumManager.FileType)Enum.ToObject(typeof(EnumManager.FileType), intFileType)
                : EnumManager.FileType.FILE_ALL;
        }

        #endregion Open Dialogbox -> file type

        #region Preview -> program

        /// <summary>
        /// 選択中のプログラム行を取得する
        /// </summary>
        /// <param name="fileDialogType">このメソッドで受け取るダイアログは以下の通り。
        /// <list type="bullet">
        /// <item><see cref="EnumManager.FILE_SAVE"/></item>
        /// <item><see cref="EnumManager.FILE_LOAD"/></item>
        /// </list>
        /// </param>
        /// <returns>行を指す数値</returns>
        public int GetSelectedProgram(int fileDialogType)
        {
            // Unlike the other getters, this falls back to 0 rather than -1 when no dialog
            // matches.
            int selectedProgram = 0;
            foreach (var dialog in _dialogDic)
            {
                if ((int)dialog.Key == fileDialogType && dialog.Value.FileDialogViewModel != null)
                {
                    if (dialog.Value.FileDialogViewModel is Core.Interfaces.DialogInterfaces.IFileSaveLoadDialogViewModel viewModel)
                    {
                        selectedProgram = viewModel.GetSelectedProgram();
                        break;
                    }
                }
            }
            return selectedProgram;
        }

        /// <summary>
        /// プレビュー画面の指定したプログラムを選択、選択状態にする
        /// </summary>
        /// <param name="fileDialogType">このメソッドで受け取るダイアログは以下の通り。
        /// <list type="bullet">
        /// <item><see cref="EnumManager.FILE_SAVE"/></item>
        /// <item><see cref="EnumManager.FILE_LOAD"/></item>
        /// </list>
        /// </param>
        /// <param name="no">何個目のプログラムを選択させるかを示す数値</param>
        public void SetSelectedProgram(int fileDialogType, int no)
        {
            foreach (var dialog in _dialogDic)
            {
                if ((int)dialog.Key == fileDialogType && dialog.Value.FileDialogViewModel != null)
                {
                    if (dialog.Value.FileDialogViewModel is Core.Interfaces.DialogInterfaces.IFileSaveLoadDialogViewModel viewModel)
                    {
                        viewModel.SetSelectedProgram(no);
                        break;
                    }
                }
            }
        }

        #endregion Preview -> program

        #region プログラムファイル選択中に、自動でログ保存をしてファイル名を変更する

        /// <summary>
        /// プログラムファイル選択中に、その場で自動でログ保存をするかを取得する。
        /// </summary>
        /// <param name="dataFileItem">データファイルアセットのタイプ。以下の定数フィールドから取得することができる。<br/>
        /// <list type="bullet">
        /// <item><see cref="EnumManager.DATA_FILE_LOGGING_MEASURE"/></item>
        /// <item><see cref="EnumManager.DATA_FILE_LOGGING_LINE"/></item>
        /// <item><see cref="EnumManager.DATA_FILE_LOGGING_ANALYSIS"/></item>
        /// <item><see cref="EnumManager.DATA_FILE_LOGGING_SEARCH"/></item>
        /// <item><see cref="EnumManager.DATA_FILE_LOGGING_REFERENCE"/></item>
        /// <item><see cref="EnumManager.DATA_FILE_LOGGING_COMPARE"/></item>
        /// <item><see cref="EnumManager.DATA_FILE_LOGGING_WAVELENGTH_RANGE"/></item>
        /// </list>
        /// </param>
        /// <returns>ログ保存するかを示す真偽値</returns>
        public bool GetLoggingFileItem(int dataFileItem)
        {
            bool okFlag = false;
            if (_save != null && _save.FileDialogViewModel != null)
            {
                if (_save.FileDialogViewModel is FileSaveDialogViewModel fileSaveDialogViewModel)
                {
                    okFlag = fileSaveDialogViewModel.GetLoggingFileItem(dataFileItem);
                }
            }
            return okFlag;
        }

        /// <summary>
        /// プログラムファイル選択中に、その場で自動でログ保存をするかを設定する。
        /// </summary>
        /// <param name="dataFileItem">データファイルアセットのタイプ。以下の定数フィールドから取得することができる。<br/>
        /// <list type="bullet">
        /// <item><see cref="EnumManager.DATA_FILE_LOGGING_MEASURE"/></item>
        /// <item><see cref="EnumManager.DATA_FILE_LOGGING_LINE"/></item>
        /// <item><see cref="EnumManager.DATA_FILE_LOGGING_ANALYSIS"/></item>
        /// <item><see cref="EnumManager.DATA_FILE_LOGGING_SEARCH"/></item>
        /// <item><see cref="EnumManager.DATA_FILE_LOGGING_REFERENCE"/></item>
        /// <item><see cref="EnumManager.DATA_FILE_LOGGING_COMPARE"/></item>
        /// <item><see cref="EnumManager.DATA_FILE_LOGGING_WAVELENGTH_RANGE"/></item>
        /// </list>
        /// </param>
        /// <param name="isSaveObject">ログ保存するかを示す真偽値</param>
        public void SetLoggingFileItem(int dataFileItem, bool isSaveObject)
        {
            if (_save != null && _save.FileDialogViewModel != null)
            {
                if (_save.FileDialogViewModel is FileSaveDialogViewModel fileSaveDialogViewModel)
                {
                    fileSaveDialogViewModel.SetLoggingFileItem(dataFileItem, isSaveObject); ;
                }
            }
        }

        /// <summary>
        /// ファイルの保存方法がCSVになっているか
        /// </summary>
        /// <returns>
        /// 以下の定数フィールドが返ってくる<br/>
        /// <list type="bullet">
        /// <item><see cref="EnumManager.DATA_CSV_NO"/></item>
        /// <item><see cref="EnumManager.DATA_CSV_YES"/></item>
        /// </list>
        /// </returns>
        public int GetLoggingCsv()
        {
            int okFlag = -1;
            if (_save != null && _save.FileDialogViewModel != null)
            {
                if (_save.FileDialogViewModel is FileSaveDialogViewModel fileSaveDialogViewModel)
                {
                    okFlag = fileSaveDialogViewModel.GetLoggingCsv();
                }
            }
            return okFlag;
        }

        /// <summary>
        /// ファイルの保存方法CSVに設定する
        /// </summary>
        /// <param name="set">
        /// 以下の定数フィールドに対応させた値を設定できる。<br/>
        /// <list type="bullet">
        /// <item><see cref="EnumManager.DATA_CSV_NO"/></item>
        /// <item><see cref="EnumManager.DATA_CSV_YES"/></item>
        /// </list>
        /// </param>
        public void SetLoggingCsv(int set)
        {
            if (_save != null && _save.FileDialogViewModel != null)
            {
                if (_save.FileDialogViewModel is FileSaveDialogViewModel fileSaveDialogViewModel)
                {
                    fileSaveDialogViewModel.SetLoggingCsv(set);
                }
            }
        }

        #endregion プログラムファイル選択中に、自動でログ保存をしてファイル名を変更する

        #endregion Firmware LOAD

        #endregion Setter/Getter Window

        #endregion public

        #region internal

        /// <summary>
        /// メモリ解放を行う
        /// </summary>
        internal static void FlushMemory()
        {
            try
            {
                // A full collection, followed by waiting for finalizers, frees managed memory
                // before the working set is trimmed.
                GC.Collect();
                GC.WaitForPendingFinalizers();
                if (Environment.OSVersion.Platform == PlatformID.Win32NT)
                {
                    // Passing -1 for both sizes asks Windows to page out as much of the working
                    // set as it can. The call is made only on NT platforms, and any failure is
                    // swallowed.
                    WinApiHelper.SetProcessWorkingSetSize(Process.GetCurrentProcess().Handle, -1, -1);
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// メニューのドロップダウンの位置合わせ基準を左右どちらにするかを設定する。
        /// </summary>
        /// <remarks>デフォルトは<see cref="HorizontalAlignment.Left"/>に設定されている。</remarks>
        /// <param name="isTargetLeft"><see cref="HorizontalAlignment.Left"/>に合わせるならtrue、<see cref="HorizontalAlignment.Right"/>に合わせるならfalse。</param>
        internal static void SetMenuDropAlignment(bool isTargetLeft = true)
        {
            var alignment = SystemParameters.MenuDropAlignment;
            // MenuDropAlignment is a bool, so it is compared straight against isTargetLeft. Equal
            // values mean the process-wide setting is flipped by the next line; any other value
            // leaves it unchanged.
            if(alignment == isTargetLeft)
            {
                // Writes the private static field behind SystemParameters.MenuDropAlignment
                // through reflection, since the public property has no setter. It flips the
                // current value, so it runs only when the current value equals isTargetLeft. With
                // the default true, a system set to true is flipped to false and a system already
                // at false is left alone.
                typeof(SystemParameters).GetField("_menuDropAlignment", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, !alignment);
            }
        }

        /// <summary>
        /// コミットのバージョンを取得する
        /// </summary>
        /// <returns>最新のコミットのコミット日付</returns>
        internal static string GetLastCommitVersion() => SResource.LastCommitTimeStamp;

        /// <summary>
        /// ダイアログが表示状態で稼働しているかを変更する
        /// </summary>
        /// <param name="state">ダイアログが稼働しているかをしめす値</param>
        internal static void SetBusyState(bool state) => IsDialogBusy = state;
        #endregion internal

        #region private

        /// <summary>
        /// USB接続イベントを監視する
        /// </summary>
        internal void WatchUsbEvent()
        {
            // Every APIManager built keeps its own WMI subscription until TerminateFiler stops it.
            // Events are raised on a WMI thread, not on the WPF dispatcher.
            ManagementEventWatcher eventWatcher = _usbEventWatcher = new ManagementEventWatcher();
            // In Win32_VolumeChangeEvent, EventType 2 is device arrival and 3 is device removal,
            // so both inserting and pulling a volume reach the handler. Configuration-change
            // events are filtered out by the query.
            WqlEventQuery query = new WqlEventQuery("SELECT * FROM Win32_VolumeChangeEvent WHERE EventType = 2 or EventType = 3"); //USB差し込み・取り外しイベントのクエリー
            eventWatcher.EventArrived += Watcher_EventArrived;
            eventWatcher.Query = query;
            // Start subscribes asynchronously, so the constructor does not block waiting for USB
            // events.
            eventWatcher.Start();
        }

        /// <summary>
        /// USBイベントの受信（ドライブ更新通知）
        /// </summary>
        /// <param name="sender">イベントの送信元</param>
        /// <param name="e">受信したイベントの情報</param>
        private void Watcher_EventArrived(object sender, EventArrivedEventArgs e)
        {
            // ドライブ情報更新
            if (e.NewEvent.Properties["DriveName"] != null)
            {
                // Every registered dialog and the path-select window refresh their drive lists,
                // whichever one is visible, so a dialog shown later already lists the new drive
                // set.
                foreach (var dialog in _dialogDic)
                {
                    if (dialog.Value.FileDialogViewModel != null)
                    {
                        if (dialog.Value.FileDialogViewModel is Core.Interfaces.DialogInterfaces.IFileDialogCommonViewModel viewModel)
                        {
                            viewModel.UpdateDrives();
                        }
                    }
                }
                // The path-select window is created only in CreateFileDialog, so a USB event that
                // arrives before that call sees null here and skips it.
                if (_pathSelectedWindow != null)
                {
                    _pathSelectedWindow.FileDialogViewModel.UpdateDrives();
                }
            }
        }

        /// <summary>
        /// ダイアログ群の初期化を行う
        /// </summary>
        /// <param name="fileDialogType">初期化するダイアログ</param>
        /// <param name="mainView"><see cref="MainView"/> オブジェクト</param>
        private void InitDialog(EnumManager.FileDialogType fileDialogType, Core.Interfaces.DialogInterfaces.IFileDialogCommonMainView mainView)
        {
            string commitVersion = GetLastCommitVersion();
            // Add throws on a duplicate key, so each dialog type can be registered once per
            // manager.
            _dialogDic.Add(fileDialogType, mainView);
            // Each dialog shows the version string taken from the resources.
            mainView.SetVersion(commitVersion);
            // The previews use the default measured area until the host sets its own.
            mainView.SetMeasArea(_measInfo);
        }

        /// <summary>
        /// ファイル保存実行ボタン押下イベントを受け取るハンドラ
        /// </summary>
        /// <param name="sender">イベントの送信元</param>
        /// <param name="e">イベント引数</param>
        private void SaveDialogVM_ExeSave(object sender, EventArgs e) => ExeSave?.Invoke(sender, e);

        #endregion private

    }
}
