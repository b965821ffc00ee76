/*
 * Backs the file dialog views. It turns the FilerModel's file list into filtered and sorted
 * FileItemModel rows, and tracks three items: the committed selection, the item under the cursor,
 * and the item a keyboard move has reached. It builds the preview plot or image, and the thumbnail
 * info pop-up, for the cursor item. The view hands its controls in through the Bind*Command
 * commands, and the scroll, breadcrumb and focus code works on those controls directly, so they
 * must be bound before those paths run. ShowDialog subscribes to the FilerModel's FileListChanged
 * and loads the rows; every later change rebuilds them through UpdateFileList, and HideDialog
 * unsubscribes and releases all previews. In Firmware start-up mode, drives and path roots are
 * shown as the INT and EXT labels and mapped back to real roots when the user picks them.
 */
using Control;
using LandaNia.Core.Controls;
using LandaNia.Core.Converters;
using LandaNia.Core.Helpers;
using LandaNia.Core.Interfaces;
using LandaNia.Core.Interfaces.ControlInterfaces;
using LandaNia.Core.Interfaces.DialogInterfaces;
using LandaNia.Models;
using LandaNia.Oxy.Annotations;
using LandaNia.UIs;
using OxyPlot;
using OxyPlot.Annotations;
using OxyPlot.Axes;
using OxyPlot.Series;
using Prism.Commands;
using Prism.Mvvm;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using Path = System.Windows.Shapes.Path;

namespace LandaNia.ViewModels
{
    /// <summary>
    /// 全Dialog共通処理のViewModel
    /// </summary>
    public abstract class AbstractBaseDialogViewModel : BindableBase, IFileDialogCommonViewModel, ILanguageChangeable
    {        
        /// <summary>
        /// Default height of the thumbnail info pop-up; UpdateThumbnailInfo uses it to decide
        /// whether the pop-up fits below the item or must flip above it.
        /// </summary>
        protected const double THUMBNAILINFO_HEIGHT = 103.0D; // サムネイルコントロールのサイズ（高さ）
        /// <summary>
        /// Default width of the pop-up, used to align it with the right edge or the centre of a
        /// thumbnail cell.
        /// </summary>
        protected const double THUMBNAILINFO_WIDTH = 300.0D; // サムネイルコントロールのサイズ（幅）

        /// <summary>
        /// Label for the internal store in Firmware mode, both as a drive entry and as the first
        /// breadcrumb segment; GetDrive, SetFreeSpace and PathSubButton_Click map it back to
        /// APIManager.FirmwareInternalRoot.
        /// </summary>
        protected const string STRING_INTERNAL = "INT";
        /// <summary>
        /// Label for the removable store in Firmware mode; wherever it is chosen it maps back to
        /// _firmwareExtPath.
        /// </summary>
        protected const string STRING_EXTERNAL = "EXT";
        /// <summary>
        /// Number of leading rows whose thumbnails are built as soon as the list is rebuilt.
        /// Nothing in this class assigns it, so at its default of 0 those Take calls yield nothing
        /// and thumbnails come only from ScrollViewer_ScrollChanged.
        /// </summary>
        protected int FILE_LISTVIEW_ROWS; // ファイルリストの初期表示数

        // Dialog View
        protected Border _pathBorder;
        /// <summary>
        /// Breadcrumb panel that UpdatePathStackPanel refills with one button per path segment; it
        /// is measured against _pathBorder, so both must be bound together.
        /// </summary>
        protected StackPanel _pathStackPanel;
        /// <summary>
        /// The file list control. Scroll offsets, item containers, dispatcher calls and focus all
        /// go through it, and several methods use it without a null check.
        /// </summary>
        protected ListBox _fileListBox;
        /// <summary>
        /// Items host for the list and preview views; its realized children feed _displayItem, and
        /// it brings rows into view on keyboard moves.
        /// </summary>
        protected VirtualizingStackPanel _listPanel;
        /// <summary>
        /// Items host for the thumbnail view; SetThumbnailChildWidth switches its ChildWidth, and
        /// its ChildHeight is the step used when keyboard moves scroll.
        /// </summary>
        protected VirtualizingWrapPanel _thumbnailPanel;

        // 見た目反映用の項目
        protected IDropDownButtonItem _selectedFilter;
        /// <summary>
        /// The view entry's Text is parsed by EnumManager.GetViewType throughout, so it must stay
        /// non-null after the constructor sets it to the first view type.
        /// </summary>
        protected IDropDownButtonItem _selectedSortType;
        protected IDropDownButtonItem _selectedViewType;
        protected IDropDownButtonItem _selectedDrive;

        // FilerModel
        protected FilerModel _filerModel;

        // 見た目反映用
        protected bool _isMultiSelection; // 複数選択判定用

        // 表示切替用
        protected bool _isThumbnailInfoVisible; // サムネイル表示時の情報

        // ファイルリスト操作用
        protected FileItemModel _fileListSelectedItem; // ファイル一覧選択アイテム
        /// <summary>
        /// Item the keyboard cursor points at; the IsSelected* flags, the preview pane and the
        /// thumbnail info all follow this item, not the committed selection.
        /// </summary>
        protected FileItemModel _fileListCursorItem; // ファイル一覧Cursorで差しているアイテム
        /// <summary>
        /// Item a keyboard move has reached but not yet committed; Enter copies it into
        /// FileListSelectedItem when it differs from the current selection.
        /// </summary>
        protected FileItemModel _fileListTempSelectedItem; // ファイル一覧一時保存アイテム
        /// <summary>
        /// Index last reached by SetSelectedFile; arrow keys step from it, and filter, sort and
        /// view changes scroll back to it.
        /// </summary>
        protected int _fileListSelectedIndex; // ファイル一覧選択アイテムのインデックス
        /// <summary>
        /// Set to false while the selection is restored or re-raised by code and back to true
        /// afterwards; GetLockChangeFileName exposes the current value.
        /// </summary>
        protected bool _isNeedChangeFileName = true; // 変更ファイルファイル名反映要否
        /// <summary>
        /// Root of the first ready removable drive found by UpdateDrives; once set, it always ends
        /// in a backslash.
        /// </summary>
        protected string _firmwareExtPath = string.Empty; // ファームウェア実行時の外部記録装置のパス
        /// <summary>
        /// FileItemModels whose containers are currently realized on screen, kept in step by
        /// ScrollViewer_ScrollChanged; the filter and sort setters release and rebuild the previews
        /// of these items.
        /// </summary>
        protected List<FileItemModel> _displayItem = new List<FileItemModel>();
        /// <summary>
        /// Every item of the current folder, recreated by UpdateFileList; the filter and sort build
        /// FileListDisplayItems from this list.
        /// </summary>
        protected List<FileItemModel> _fileItemModels = new List<FileItemModel>();

        // フリースペース算出用
        protected string freeSpaceStr = "";
        /// <summary>
        /// Bytes available to the user on the selected drive, as read by SetFreeSpace and formatted
        /// by ConvertByteStr.
        /// </summary>
        protected long freeSpace;
        protected bool isVisibleFreeSpaceText;

        // ログファイル変換
        protected bool isLogCsvFile = true;

        // 見た目反映用
        protected BitmapSource _selectedImageSource;
        /// <summary>
        /// Offsets of the thumbnail info pop-up from the list box's top-left corner, computed by
        /// UpdateThumbnailInfo.
        /// </summary>
        protected double _thumbnailLeft;
        protected double _thumbnailTop;

        // ファイル名
        protected string _fileName = string.Empty;

        /// <summary>
        /// ダイアログタイトル
        /// </summary>
        public abstract string DialogTitle { get; }

        /// <summary>
        /// サムネイル情報表示の高さ
        /// </summary>
        public virtual double ThumbnailInfoHeight { get; } = THUMBNAILINFO_HEIGHT;

        /// <summary>
        /// サムネイル情報表示の幅
        /// </summary>
        public virtual double ThumbnailInfoWidth { get; } = THUMBNAILINFO_WIDTH;

        #region IFileDialogCommonViewModel interface implements

        /// <summary>
        /// フリースペース
        /// </summary>
        public long FreeSpace
        {
            get { return freeSpace; }
            set { SetProperty(ref freeSpace, value); }
        }

        /// <summary>
        /// フリースペース
        /// </summary>
        public string FreeSpaceStr
        {
            get { return freeSpaceStr; }
            set { SetProperty(ref freeSpaceStr, value); }
        }

        /// <summary>
        /// フリースペース
        /// </summary>
        public bool IsVisibleFreeSpaceText
        {
            get { return isVisibleFreeSpaceText; }
            set { SetProperty(ref isVisibleFreeSpaceText, value); }
        }

        /// <summary>
        /// サムネイル表示数
        /// </summary>
        public int ThumbnailDisplayCount { get; protected set; }

        /// <summary>
        /// サムネイル表示時に使用するWrapPanelのChildWidth
        /// </summary>
        public double ThumbnailChildShortWidth { get; protected set; }

        /// <summary>
        /// サムネイル表示時に使用するWrapPanelのChildWidth
        /// </summary>
        public double ThumbnailChildLongWidth { get; protected set; }

        /// <summary>
        /// サムネイルのステップ
        /// </summary>
        public int ThumbnailStep { get; protected set; }

        /// <summary>
        /// ファイル一覧を表示
        /// </summary>
        public virtual ObservableCollection<FileItemModel> FileListDisplayItems { get; protected set; } = new ObservableCollection<FileItemModel>();

        /// <summary>
        /// ファイルリスト選択アイテム
        /// </summary>
        public List<FileItemModel> FileListSelectedItems
        {
            // Computed afresh on every read, so each access scans the whole display list and
            // returns a new list; changing that list does not change the selection.
            get { return FileListDisplayItems.Where(x => x.IsSelected).ToList(); }
        }

        /// <summary>
        /// 選択しているアイテム数
        /// </summary>
        public virtual int SelectedItemsCount
        {
            get
            {
                if (FileListDisplayItems != null)
                {
                    // Items hidden by the current filter keep their IsSelected flag but are not
                    // counted.
                    return FileListDisplayItems.Count(x => x.IsSelected);
                }
                return 0;
            }
        }

        /// <summary>
        /// サムネイル専用プレビュー画像
        /// </summary>
        public virtual BitmapSource SelectedImageSource
        {
            get { return _selectedImageSource; }
            set { SetProperty(ref _selectedImageSource, value); }
        }

        /// <summary>
        /// サムネイル情報表示場所(左)
        /// </summary>
        public virtual double ThumbnailLeft
        {
            get { return _thumbnailLeft; }
            set { SetProperty(ref _thumbnailLeft, value); }
        }

        /// <summary>
        /// サムネイル表示場所
        /// </summary>
        public virtual double ThumbnailTop
        {
            get { return _thumbnailTop; }
            set { SetProperty(ref _thumbnailTop, value); }
        }

        /// <summary>
        /// ソート方法一覧
        /// </summary>
        public virtual List<IDropDownButtonItem> SortTypes { get; protected set; }

        /// <summary>
        /// ビュータイプ一覧
        /// </summary>
        public virtual List<IDropDownButtonItem> ViewTypes { get; protected set; }

        /// <summary>
        /// ファイルフィルタ一覧
        /// </summary>
        public virtual List<IDropDownButtonItem> FilterTypes { get; protected set; }

        /// <summary>
        /// ドライブ一覧
        /// </summary>
        public virtual List<IDropDownButtonItem> DriveTypes { get; protected set; }

        /// <summary>
        /// ファイル名
        /// </summary>
        public virtual string FileName
        {
            get { return _fileName; }
            set { SetProperty(ref _fileName, value); }
        }

        /// <summary>
        /// 選択中のフィルタ
        /// </summary>
        public virtual IDropDownButtonItem SelectedFilter
        {
            get { return _selectedFilter; }
            set
            {
                // The field is stored before the rows are rebuilt, because
                // GetAppliedFilterAndSortList tests SelectedFilter itself for null as well as the
                // value passed in.
                SetProperty(ref _selectedFilter, value);

                // 表示中アイテムを破棄してフィルタを再適用する
                foreach (var item in _displayItem)
                {
                    // Previews of the on-screen items are released first. The same FileItemModel
                    // instances come back in the rebuilt rows, and the loop below rebuilds their
                    // thumbnails.
                    item.Dispose();
                }

                // Rebuilds FileListDisplayItems from _fileItemModels with the new filter and the
                // current sort; the item count may change, so the thumbnail cell width is chosen
                // again next.
                UpdateFilterAndSort(value, _selectedSortType);
                SetThumbnailChildWidth();
                // Scrolls to the row at the last keyboard index, which after filtering may hold a
                // different item.
                SetScrollViewerVerticalOffset(_fileListSelectedIndex);

                foreach (var item in _displayItem)
                {
                    item.InitThumbnail();
                }
            }
        }

        /// <summary>
        /// 選択中のソート順
        /// </summary>
        public virtual IDropDownButtonItem SelectedSortType
        {
            get { return _selectedSortType; }
            set
            {
                // Follows the same release, rebuild, scroll and re-init sequence as the filter
                // setter, but sorting cannot change the item count, so the thumbnail cell width is
                // left as it is.
                SetProperty(ref _selectedSortType, value);

                // 表示中アイテムを破棄してソートを再適用する
                foreach (var item in _displayItem)
                {
                    item.Dispose();
                }


                UpdateFilterAndSort(_selectedFilter, value);
                SetScrollViewerVerticalOffset(_fileListSelectedIndex);

                foreach (var item in _displayItem)
                {
                    item.InitThumbnail();
                }
            }
        }

        /// <summary>
        /// 選択中のビュータイプ
        /// </summary>
        public virtual IDropDownButtonItem SelectedViewType
        {
            get { return _selectedViewType; }
            set
            {

                // Every item of the folder releases its preview, not only the on-screen ones, and
                // the preview pane's plot and image are cleared before the new view type is
                // stored.
                DisposeAllPlotModel();

                SetProperty(ref _selectedViewType, value);
                // SelectedFilePosition depends on the view type and is NONE outside the thumbnail
                // view, so its binding is refreshed by name.
                RaisePropertyChanged("SelectedFilePosition");

                // The offset formula differs per view type, so the scroll is recomputed for the
                // same index after switching.
                SetScrollViewerVerticalOffset(_fileListSelectedIndex);
            }
        }

        /// <summary>
        /// 選択中のドライブ
        /// </summary>
        public virtual IDropDownButtonItem SelectedDrive
        {
            get { return _selectedDrive; }
            set
            {
                // A null value is ignored, so the previous drive stays selected and no directory
                // change happens.
                if (value == null)
                {
                    return;
                }

                var current = _selectedDrive;
                SetProperty(ref _selectedDrive, value);
                // Choosing the drive already shown stores the new entry but skips the directory
                // change, so the user stays in the current folder.
                if (current != null && current.Text == value.Text)
                {
                    return;
                }

                var targetPath = _selectedDrive.Text;

                // In Firmware mode the entry text is INT or EXT rather than a path, so it is
                // mapped to the matching root; any text other than EXT leads to the internal root.
                if (APIManager.DialogEnvironment == EnumManager.StartupMode.Firmware)
                {
                    if (targetPath == STRING_EXTERNAL)
                    {
                        _filerModel?.ChangeDirectory(_firmwareExtPath);
                    }
                    else
                    {
                        _filerModel?.ChangeDirectory(APIManager.FirmwareInternalRoot);
                    }
                }
                else
                {
                    // Outside Firmware mode the entry text is the drive name without its
                    // backslash, as built in UpdateDrives, for example C:.
                    _filerModel?.ChangeDirectory(targetPath);
                }
            }
        }

        /// <summary>
        /// Multi Selection ON/OFF
        /// </summary>
        public virtual bool IsMultiSelection
        {
            get { return _isMultiSelection; }
            set { SetProperty(ref _isMultiSelection, value); }
        }

        /// <summary>
        /// Thumbnail Info　ON/OFF
        /// </summary>
        public virtual bool IsThumbnailInfoVisible
        {
            get { return _isThumbnailInfoVisible; }
            set { SetProperty(ref _isThumbnailInfoVisible, value); }
        }

        /// <summary>
        /// 波形ヘッダのAXBから読み取ったデータ
        /// </summary>
        public MeasInfo MeasArea { get; set; }

        /// <summary>
        /// 波形ヘッダのAXMから読み取ったデータ
        /// </summary>
        public int ModelParam { get; set; }

        /// <summary>
        /// ファイル一覧 選択アイテム
        /// </summary>
        public virtual FileItemModel FileListSelectedItem
        {
            get { return _fileListSelectedItem; }
            set
            {
                // In multi-selection each assignment toggles the item's IsSelected rather than
                // replacing the selection; assigning null toggles the previously selected item
                // instead.
                if (IsMultiSelection)
                {
                    if (value != null)
                    {
                        value.IsSelected = !value.IsSelected;
                    }
                    else if (_fileListSelectedItem != null)
                    {
                        _fileListSelectedItem.IsSelected = !_fileListSelectedItem.IsSelected;
                        value = _fileListSelectedItem;
                    }

                    // When the toggle has just cleared the item, the field holds it briefly, then
                    // the exposed selection moves to the first item still selected, or to null if
                    // none is left. For example, with A and B selected, clicking B again clears B
                    // and the selection becomes A. An item toggled on becomes the pending item for
                    // Enter.
                    if (value != null && !value.IsSelected)
                    {
                        SetProperty(ref _fileListSelectedItem, value);
                        value = FileListSelectedItems.FirstOrDefault();
                    }
                    else
                    {
                        FileListTempSelectedItem = value;
                    }
                }
                else
                {
                    // シングルセレクションの場合は選択可否を有効化
                    if (_fileListSelectedItem != null)
                    {
                        // In single selection exactly one item carries IsSelected, and the
                        // selected, pending and cursor items all become that item.
                        _fileListSelectedItem.IsSelected = false;
                    }
                    if (value != null)
                    {
                        value.IsSelected = true;
                    }
                    FileListTempSelectedItem = value;
                    FileListCursorItem = value;
                }

                // These names are raised by hand because the flags and the grid position are
                // computed from the cursor item, which the single-selection branch may just have
                // changed.
                SetProperty(ref _fileListSelectedItem, value);
                RaisePropertyChanged("IsSelectedImageFile");
                RaisePropertyChanged("IsSelectedOsaTraceFile");
                RaisePropertyChanged("IsSelectedOsaDataFile");
                RaisePropertyChanged("IsDisplayThumbnail");
                RaisePropertyChanged("SelectedFilePosition");
                RaisePropertyChanged("FileListCursorItem");

                // Rebuilds the preview or thumbnail info for the cursor item, depending on the
                // view type.
                UpdateSelectedItemInfo();
            }
        }

        /// <summary>
        /// ファイル一覧 Cursorが指しているアイテム
        /// </summary>
        public virtual FileItemModel FileListCursorItem
        {
            get { return _fileListCursorItem; }
            set
            {
                // Moving the cursor leaves IsSelected untouched; only the derived flags, the grid
                // position and the preview follow it.
                SetProperty(ref _fileListCursorItem, value);
                RaisePropertyChanged("IsSelectedImageFile");
                RaisePropertyChanged("IsSelectedOsaTraceFile");
                RaisePropertyChanged("IsSelectedOsaDataFile");
                RaisePropertyChanged("IsDisplayThumbnail");
                RaisePropertyChanged("SelectedFilePosition");

                UpdateSelectedItemInfo();
            }
        }

        /// <summary>
        /// ファイル一覧 一時保存アイテム
        /// </summary>
        public virtual FileItemModel FileListTempSelectedItem
        {
            get { return _fileListTempSelectedItem; }
            set { SetProperty(ref _fileListTempSelectedItem, value); }
        }

        /// <summary>
        /// 選択アイテムが画像ファイル判定
        /// </summary>
        public virtual bool IsSelectedImageFile
        {
            get
            {
                var ret = false;

                if (_fileListCursorItem != null)
                {
                    ret = _fileListCursorItem.IsImageFile;
                }

                return ret;
            }
        }

        /// <summary>
        /// 選択アイテムがOSAのTraceデータ判定
        /// </summary>
        public virtual bool IsSelectedOsaTraceFile
        {
            get
            {
                var ret = false;

                if (_fileListCursorItem != null)
                {
                    ret = _fileListCursorItem.IsOsaTraceFile;
                }

                return ret;
            }
        }

        /// <summary>
        /// 選択アイテムがOSAのDataデータ判定
        /// </summary>
        public virtual bool IsSelectedOsaDataFile
        {
            get
            {
                var ret = false;

                if (_fileListCursorItem != null)
                {
                    ret = _fileListCursorItem.IsOsaDataFile;
                }

                return ret;
            }
        }

        /// <summary>
        /// サムネイル表示判定
        /// </summary>
        public virtual bool IsDisplayThumbnail
        {
            get
            {
                // Thumbnail info is shown only for OSA trace files; image and data files give
                // false here even in thumbnail view.
                return _fileListCursorItem != null && _fileListCursorItem.IsOsaTraceFile;
            }
        }

        /// <summary>
        /// 選択インデックス
        /// </summary>
        public virtual int FileListSelectedIndex
        {
            // Readable too, so that the list can bind its index to it one way to the source.
            get { return _fileListSelectedIndex; }
            set { SetProperty(ref _fileListSelectedIndex, value); }
        }


        /// <summary>
        /// PlotModel
        /// </summary>
        protected PlotModel _plotModel;
        /// <summary>
        /// The plot shown in the preview pane; UpdatePlotModel fills it and DisposePreviewSource
        /// sets it to null.
        /// </summary>
        public virtual PlotModel PlotModel
        {
            get
            {
                return _plotModel;
            }
            set
            {
                SetProperty(ref _plotModel, value);
            }
        }

        /// <summary>
        /// メッセージ通知
        /// </summary>
        public event EventHandler<NotifyMessageEventArgs> NotifyMessage;

        /// <summary>
        /// PlotController
        /// </summary>
        protected PlotController _plotController;
        /// <summary>
        /// Input bindings for the preview plot; UpdatePlotModel replaces them with pan and zoom
        /// bindings, and DisposePreviewSource clears them.
        /// </summary>
        public virtual PlotController PlotController
        {
            get { return _plotController; }
            set { SetProperty(ref _plotController, value); }
        }

        #endregion IFileDialogCommonViewModel interface implements

        /// <summary>
        /// ファイルリストクリックコマンド
        /// </summary>
        public DelegateCommand<FileItemModel> FileListClickCommand { get; protected set; }

        /// <summary>
        /// ファイルリスト決定コマンド
        /// </summary>
        public DelegateCommand FileListSelectedCommand { get; protected set; }

        /// <summary>
        /// 上の階層へ移動コマンド
        /// </summary>
        public DelegateCommand PushedUpCommand { get; protected set; }

        /// <summary>
        /// ファイルパスボーダー設定通知コマンド
        /// </summary>
        public DelegateCommand<System.Windows.Controls.Border> BindPathBorderCommand { get; protected set; }

        /// <summary>
        /// ファイルパススタックパネル設定通知コマンド
        /// </summary>
        public DelegateCommand<StackPanel> BindPathStackPanelCommand { get; protected set; }

        /// <summary>
        /// ファイルリストボックス設定通知コマンド
        /// </summary>
        public DelegateCommand<ListBox> BindFileListBoxCommand { get; protected set; }

        /// <summary>
        /// リストパネル設定通知コマンド
        /// </summary>
        public DelegateCommand<VirtualizingStackPanel> BindListPanelCommand { get; protected set; }

        /// <summary>
        /// サムネイルパネル設定通知コマンド
        /// </summary>
        public DelegateCommand<VirtualizingWrapPanel> BindThumbnailPanelCommand { get; protected set; }

        /// <summary>
        /// キー押下コマンド
        /// </summary>
        public DelegateCommand<KeyEventArgs> PreviewKeyDownCommand { get; protected set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public AbstractBaseDialogViewModel(FilerModel filerModel)
        {
            // ソート順を初期化
            this.SortTypes = Enum.GetValues(typeof(EnumManager.SortType)).Cast<EnumManager.SortType>().Select(s => new DropDownButtonItem() { Text = EnumManager.GetSortTypeString(s), SvgIconResource = EnumManager.GetSortTypeSvgIconResource(s), }).ToList<IDropDownButtonItem>();
            // The first enum value becomes the initial sort. The field is written directly, so no
            // rebuild runs before any files are loaded.
            this._selectedSortType = this.SortTypes.FirstOrDefault();

            // 表示方法を初期化
            this.ViewTypes = Enum.GetValues(typeof(EnumManager.ViewType)).Cast<EnumManager.ViewType>().Select(s => new DropDownButtonItem() { Text = EnumManager.GetViewTypeString(s), SvgIconResource = EnumManager.GetViewTypeSvgIconResource(s), }).ToList<IDropDownButtonItem>();
            // The first view type is set the same way; every later
            // GetViewType(_selectedViewType.Text) call relies on this entry being non-null.
            this._selectedViewType = this.ViewTypes.FirstOrDefault();

            // ファイルフィルタをFilerModelと共通リソースで初期化
            this.FilterTypes = new List<IDropDownButtonItem>();

            _filerModel = filerModel;
            // Moves the FilerModel to the Firmware home folder before the drive list is built, so
            // UpdateDrives sees that folder's drive as current.
            SetFolder(APIManager.FirmwareInternalHome);

            // ドライブ一覧更新
            UpdateDrives();

            // 各種コマンドの初期化処理
            FileListClickCommand = new DelegateCommand<FileItemModel>((item) =>
            {
                // A click on a new item selects it. A click on the current item assigns it again
                // only in multi-selection, where that toggles it off; in single selection it does
                // nothing.
                if (FileListSelectedItem != item)
                {
                    FileListSelectedItem = item;
                }
                else
                {
                    if (IsMultiSelection)
                    {
                        FileListSelectedItem = item;
                    }
                }
            });


            // Opening works only in single selection, and ChangeDirectory enters the item only
            // when it is a folder.
            FileListSelectedCommand = new DelegateCommand(
                () =>
                {
                    if (!IsMultiSelection)
                    {
                        ChangeDirectory(_fileListSelectedItem);
                    }
                });

            PushedUpCommand = new DelegateCommand(
                () =>
                {
                    UpDir();
                });

            // These commands pass the view's named controls in; until each one has run, the null
            // checks elsewhere skip the work that needs that control.
            BindPathBorderCommand = new DelegateCommand<System.Windows.Controls.Border>(
                (border) =>
                {
                    _pathBorder = border;
                });

            BindPathStackPanelCommand = new DelegateCommand<StackPanel>(
                (sp) =>

                {
                    _pathStackPanel = sp;
                });

            BindFileListBoxCommand = new DelegateCommand<ListBox>(
                (lb) =>
                {
                    _fileListBox = lb;

                    if(_fileListBox != null)
                    {
                        // The scroll handler keeps _displayItem and the thumbnail info in step
                        // with what is on screen. The cell width is set here too, because the list
                        // box may be bound after the thumbnail panel.
                        if (AttachedPropertyHelper.GetScrollViewer(_fileListBox) is ScrollViewer sp)
                        {
                            sp.ScrollChanged += ScrollViewer_ScrollChanged;
                            SetThumbnailChildWidth();
                        }

                    }
                });

            BindListPanelCommand = new DelegateCommand<VirtualizingStackPanel>(
                (lp) =>
                {
                    _listPanel = lp;
                });

            BindThumbnailPanelCommand = new DelegateCommand<VirtualizingWrapPanel>(
                (tp) =>
                {
                    _thumbnailPanel = tp;
                    // The cell width is set again here for the opposite binding order, since
                    // SetThumbnailChildWidth needs both controls.
                    SetThumbnailChildWidth();
                });

            PreviewKeyDownCommand = new DelegateCommand<KeyEventArgs>((e) =>
            {
                ProcKeyDown(e);
                // Every key reaching this command is marked handled, including keys ProcKeyDown
                // ignores, so the list box's own keyboard navigation never runs.
                e.Handled = true;
            });
        }

        protected EnumManager.ThumbnailPosition SelectedFilePosition
        {
            get
            {
                var retval = EnumManager.ThumbnailPosition.NONE;

                if (_fileListCursorItem == null) { return retval; }
                if (EnumManager.GetViewType(_selectedViewType.Text) != EnumManager.ViewType.VIEW_THUMBNAIL) { return retval; }

                var step = ThumbnailStep;
                // The grid slot is the cursor's 1-based index modulo ThumbnailStep. With a step of
                // 4, index 5 gives (5 + 1) % 4 = 2, which becomes a ThumbnailPosition only if 2 is
                // defined, otherwise NONE. ThumbnailStep must be nonzero here.
                var remain = (this.FileListDisplayItems.IndexOf(_fileListCursorItem) + 1) % step;

                if (Enum.IsDefined(typeof(EnumManager.ThumbnailPosition), remain))
                {
                    retval = (EnumManager.ThumbnailPosition)Enum.ToObject(typeof(EnumManager.ThumbnailPosition), remain);
                }
                return retval;
            }
        }

        /// <summary>
        /// フィルタ、ソートを適用してファイル一覧を畳み込む。
        /// </summary>
        /// <param name="filter">フィルタ</param>
        /// <param name="sortType">ソート</param>
        private void UpdateFilterAndSort(IDropDownButtonItem filter, IDropDownButtonItem sortType)
        {
            // Clears the preview pane's plot, controller and image first; UpdateSelectedItemInfo
            // at the end rebuilds them for the cursor item when the preview view is active.
            DisposePreviewSource();

            // A new collection replaces the old one, so the change is raised by name below rather
            // than through collection events.
            this.FileListDisplayItems = new ObservableCollection<FileItemModel>(GetAppliedFilterAndSortList(filter, sortType));

            RaisePropertyChanged("FileListDisplayItems");

            // Thumbnails are built at once only in thumbnail view, and only for files among the
            // first FILE_LISTVIEW_ROWS rows; folders never get one.
            foreach (var item in this.FileListDisplayItems.Take(FILE_LISTVIEW_ROWS).Where(w => !w.IsDirectory))
            {
                if (EnumManager.GetViewType(_selectedViewType.Text) == EnumManager.ViewType.VIEW_THUMBNAIL)
                {
                    item.InitThumbnail();
                }
            }

            UpdateSelectedItemInfo();
        }

        /// <summary>
        /// Picks the thumbnail cell width from the item count: more items than
        /// ThumbnailDisplayCount get the short width, fewer or equal get the long one. It does
        /// nothing outside the thumbnail view or before both the list box and the thumbnail panel
        /// are bound.
        /// </summary>
        protected void SetThumbnailChildWidth()
        {
            if (EnumManager.GetViewType(_selectedViewType.Text) == EnumManager.ViewType.VIEW_THUMBNAIL)
            {
                if (this.FileListDisplayItems != null)
                {
                    if (_fileListBox != null && _thumbnailPanel != null)
                    {
                        if (this.FileListDisplayItems.Count > ThumbnailDisplayCount)
                        {
                            _thumbnailPanel.ChildWidth = ThumbnailChildShortWidth;
                        }
                        else
                        {
                            _thumbnailPanel.ChildWidth = ThumbnailChildLongWidth;
                            if (AttachedPropertyHelper.GetScrollViewer(_fileListBox) is ScrollViewer sp)
                            {
                                // Hiding the vertical bar, running a layout pass and then
                                // restoring Auto lets the viewer decide afresh whether a bar is
                                // needed once the wider cells are laid out.
                                sp.VerticalScrollBarVisibility = ScrollBarVisibility.Hidden;
                                sp.UpdateLayout();
                                sp.VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// ファイル一覧を更新
        /// </summary>
        public void UpdateFileList(bool isNeedScrollViewerReset = true)
        {
            // 元のスクロールバーの位置を保持しておく
            var originalOffset = GetScrollViewerVerticalOffset();

            // 元の選択項目を保持しておく
            var lastSelectedItem = FileListSelectedItem;

            // Preview更新
            if (_displayItem.Count != 0)
            {
                // Releases the previews of the on-screen items; _displayItem itself is not cleared
                // here, and the next scroll event reconciles it with the realized rows.
                foreach (var item in _displayItem)
                {
                    item.Dispose();
                }
            }

            // Rebuilds the breadcrumb for the FilerModel's current folder.
            UpdatePathStackPanel();
            // 一番上に戻る
            if (isNeedScrollViewerReset)
            {
                ScrollViewToTop();
            }

            try
            {
                // Every entry of the FilerModel's list becomes a new FileItemModel carrying the
                // current MeasArea, so the old per-item state survives only in lastSelectedItem.
                // Exceptions reach the caller; ShowDialog and NotifyCompleteFileOperation catch
                // them and fall back to the home folder.
                _fileItemModels = _filerModel.FileList.Select(info => new FileItemModel(info, MeasArea)).ToList<FileItemModel>();
            }
            catch (Exception)
            {
                throw;
            }

            // 各ファイルの情報を初期化する
            foreach (var item in _fileItemModels)
            {
                // Each item loads its list data, with isLogCsvFile passed through.
                item.InitFileListData(this.isLogCsvFile);
            }

            this.FileListDisplayItems = new ObservableCollection<FileItemModel>(GetAppliedFilterAndSortList(_selectedFilter, _selectedSortType));

            RaisePropertyChanged(nameof(FileListDisplayItems));

            foreach (var item in this.FileListDisplayItems.Take(FILE_LISTVIEW_ROWS).Where(w => !w.IsDirectory))
            {
                if (EnumManager.GetViewType(_selectedViewType.Text) == EnumManager.ViewType.VIEW_THUMBNAIL)
                {
                    item.InitThumbnail();
                }
            }

            // The cell width depends on the new item count, so it is chosen again after the rows
            // are replaced.
            SetThumbnailChildWidth();

            // The old selection is found again by FullPath, since the objects are new, and its
            // center, reference level, resolution, sensitivity, span and sampling points are
            // copied onto the new item. The lock flag is false meanwhile. If the file is gone, the
            // selection becomes null.
            if (lastSelectedItem != null)
            {
                SetLockChangeFileName(false);
                FileListSelectedItem = FileListDisplayItems.FirstOrDefault(item => item.FullPath == lastSelectedItem.FullPath);
                if(FileListSelectedItem != null)
                {
                    FileListSelectedItem.SetCenter(lastSelectedItem.Center);
                    FileListSelectedItem.SetRefLevel(lastSelectedItem.RefLevel);
                    FileListSelectedItem.SetResolution(lastSelectedItem.Resolution);
                    FileListSelectedItem.SetSens(lastSelectedItem.Sens);
                    FileListSelectedItem.SetSpan(lastSelectedItem.Span);
                    FileListSelectedItem.SetSamplingPoint(lastSelectedItem.SamplingPoint);
                }

                SetLockChangeFileName(true);
            }


            // The old offset is restored only when the scroll was not reset, and only in thumbnail
            // view; this path uses _fileListBox without a null check, so the list box must be
            // bound.
            if(isNeedScrollViewerReset == false)
            {
                // スクロールバーの位置を復元する
                if(EnumManager.GetViewType(_selectedViewType.Text) == EnumManager.ViewType.VIEW_THUMBNAIL)
                {
                    _fileListBox.Dispatcher.Invoke(() =>
                    {
                        // Both calls land within 0.0001 of the saved offset; because they differ
                        // from each other the second is a real change. FileListSelectedItem is
                        // then raised again for the bound list.
                        SetScrollViewerVerticalOffset(originalOffset + 0.0001);
                        SetScrollViewerVerticalOffset(originalOffset - 0.0001);
                        RaisePropertyChanged(nameof(FileListSelectedItem));
                    });
                }
            }

            // Refreshes the free space for the selected drive and returns keyboard focus to the
            // list box, which must be bound.
            SetFreeSpace();
            SetDialogActive();
        }

        /// <summary>
        /// フィルタ、ソートを適用したファイルリストを返す
        /// </summary>
        /// <param name="filter">フィルタ</param>
        /// <param name="sortType">ソート</param>
        /// <returns>フィルタ、ソート適用済ファイルリスト</returns>
        protected IEnumerable<FileItemModel> GetAppliedFilterAndSortList(IDropDownButtonItem filter, IDropDownButtonItem sortType)
        {
            // Without a FileTypeDropDownButtonItem, including a null filter, every file type is
            // kept; the null test reads SelectedFilter, so the argument's type applies only while
            // SelectedFilter is set.
            var fileType = EnumManager.FileType.FILE_ALL;

            if (filter is FileTypeDropDownButtonItem fileFilter)
            {
                fileType = SelectedFilter == null ? EnumManager.FileType.FILE_ALL : fileFilter.Type;
            }

            // After OSAFileFilter and OSAFileSort, the stable OrderByDescending on IsDirectory
            // moves folders ahead of files while keeping the sorted order within each group.
            // sortType must not be null, since its Text is read here.
            return _fileItemModels.OSAFileFilter(fileType)
                                                  .OSAFileSort(EnumManager.GetSortType(sortType.Text))
                                                  .OrderByDescending(f => f.IsDirectory);
        }

        /// <summary>
        /// 一つ上の階層に移動
        /// </summary>
        protected void UpDir()
        {
            // At the Firmware internal root there is no parent to show, so nothing happens.
            if (_filerModel.CurrentDir == APIManager.FirmwareInternalRoot &&
                APIManager.DialogEnvironment == EnumManager.StartupMode.Firmware)
            {
                return;
            }

            // FileInfo.Name gives the last path segment, for example logs for D:\data\logs; that
            // folder is then looked for in the parent listing.
            var parentDir = new System.IO.FileInfo(_filerModel.CurrentDir).Name;
            _filerModel.UpDir();

            // If the rows hold the folder just left, it is selected and scrolled to by its index;
            // if not, the selection and scroll stay as they are.
            var selectedItem = FileListDisplayItems.FirstOrDefault(f => f.FileName == parentDir);
            if (selectedItem != null)
            {
                FileListSelectedItem = selectedItem;
                SetScrollViewerVerticalOffset(FileListDisplayItems.IndexOf(selectedItem));
            }
        }

        /// <summary>
        /// ファイル名を取得(バッファサイズに合わせる)
        /// </summary>
        /// <param name="bufferSize">バッファサイズ。文字配列パラメータの要素数に合わせる。</param>
        /// <returns>選択アイテムのファイル名</returns>
        public virtual string GetFileName(int bufferSize)
        {
            // The result is always exactly bufferSize characters long: the name is cut to fit and
            // unused slots stay '\0'. For bufferSize 8 and a.csv the result is a.csv followed by
            // three '\0' characters; with nothing selected the result is null.
            string ret = null;
            var fileBuffer = new char[bufferSize];

            var fullFileName = GetFileName();
            if (fullFileName != null)
            {
                int fullNameLength = fullFileName.Length;

                int copyLength = (bufferSize > fullNameLength) ? fullNameLength : bufferSize;

                for (int i = 0; i < copyLength; ++i)
                {
                    fileBuffer[i] = fullFileName[i];
                }

                ret = new string(fileBuffer);
            }

            return ret;
        }

        /// <summary>
        /// ファイル名を取得
        /// </summary>
        /// <returns>選択アイテムのファイル名</returns>
        public virtual string GetFileName()
        {
            // Null when nothing is selected; otherwise the selected item's FileName, which may be
            // a folder's name.
            if (_fileListSelectedItem == null)
            {
                return null;
            }

            return _fileListSelectedItem.FileName;
        }

        /// <summary>
        /// ドライブ名を取得(バッファサイズに合わせる)
        /// </summary>
        /// <param name="bufferSize">バッファサイズ。文字配列パラメータの要素数に合わせる。</param>
        /// <returns>カレントドライブ</returns>
        public virtual string GetDrive(int bufferSize)
        {
            // Makes the same fixed-length copy as GetFileName(int), applied to GetDrive.
            string ret = null;
            var driveBuffer = new char[bufferSize];

            var fullDriveName = GetDrive();
            if (fullDriveName != null)
            {
                int fullNameLength = fullDriveName.Length;
                int copyLength = (bufferSize > fullNameLength) ? fullNameLength : bufferSize;
                for (int i = 0; i < copyLength; ++i)
                {
                    driveBuffer[i] = fullDriveName[i];
                }

                ret = new string(driveBuffer);
            }

            return ret;
        }

        /// <summary>
        /// ドライブ名を取得
        /// </summary>
        /// <returns>カレントドライブ</returns>
        public virtual string GetDrive()
        {
            // Outside Firmware mode this is the FilerModel's current drive unchanged. In Firmware
            // mode it becomes INT when the drive starts with the root of FirmwareInternalRoot, and
            // EXT otherwise.
            var currentDrive = _filerModel?.CurrentDrive;

            // Firmware実行時、現在のドライブ名をINT/EXTに変更して返す
            if (APIManager.DialogEnvironment == EnumManager.StartupMode.Firmware)
            {
                // GetPathRoot reduces the internal root to its drive, for example D:\ for D:\data.
                var internalDrive = System.IO.Path.GetPathRoot(APIManager.FirmwareInternalRoot);
                if (currentDrive.StartsWith(internalDrive))
                {
                    return STRING_INTERNAL;
                }
                else
                {
                    return STRING_EXTERNAL;
                }
            }

            return currentDrive;
        }

        /// <summary>
        /// 現在のフォルダーを取得
        /// </summary>
        /// <returns>現在のフォルダー</returns>
        public virtual string GetFolder()
        {
            return _filerModel?.CurrentDir;
        }

        /// <summary>
        /// 現在のフォルダーを取得(バッファサイズに合わせる)
        /// </summary>
        /// <param name="bufferSize">バッファサイズ。文字配列パラメータの要素数に合わせる。</param>
        /// <returns>現在のフォルダー</returns>
        public virtual string GetFolder(int bufferSize)
        {
            // Makes the same fixed-length copy for the current folder.
            string ret = null;
            var folderBuffer = new char[bufferSize];

            var fullFolderName = GetFolder();
            if (fullFolderName != null)
            {
                int fullNameLength = fullFolderName.Length;
                int copyLength = (bufferSize > fullNameLength) ? fullNameLength : bufferSize;
                for (int i = 0; i < copyLength; ++i)
                {
                    folderBuffer[i] = fullFolderName[i];
                }

                ret = new string(folderBuffer);
            }

            return ret;
        }

        /// <summary>
        /// 選択アイテムのディレクトリ判定とファイル名を取得
        /// </summary>
        /// <param name="isDir">ディレクトリ判定</param>
        /// <param name="fileName">ファイル名</param>
        public virtual void GetFileName(out bool isDir, out string fileName)
        {
            // Both outputs default to false and null when nothing is selected.
            isDir = false;
            fileName = null;

            if (_fileListSelectedItem != null)
            {
                isDir = _fileListSelectedItem.IsDirectory;
                fileName = _fileListSelectedItem.FileName;
            }
        }

        /// <summary>
        /// ソート順を数字で返す
        /// </summary>
        /// <returns>ソート順</returns>
        public virtual int GetSort()
        {
            // -1 means no sort type is set; otherwise the enum value is parsed back from the
            // entry's display text.
            int ret = -1;

            if (_selectedSortType != null)
            {
                ret = (int)EnumManager.GetSortType(_selectedSortType.Text);
            }

            return ret;
        }

        /// <summary>
        /// 表示方法を数字で返す
        /// </summary>
        /// <returns>表示方法</returns>
        public virtual int GetViewType()
        {
            // The view type is recovered from the entry's display text, so this depends on
            // EnumManager.GetViewType recognising that text.
            return (int)EnumManager.GetViewType(_selectedViewType.Text);
        }

        /// <summary>
        /// ドライブを選択する
        /// </summary>
        /// <param name="driveName">ドライブ名</param>
        public virtual void SetDrive(string driveName)
        {
            // Matching is by display text, so in Firmware mode only INT or EXT can match. An
            // unknown name, or the drive already selected, does nothing; assigning SelectedDrive
            // changes directory.
            foreach (var item in DriveTypes)
            {
                if (item.Text == driveName)
                {
                    if (_selectedDrive.Text != driveName)
                    {
                        SelectedDrive = item;
                        RaisePropertyChanged("SelectedDrive");
                    }

                    break;
                }
            }
        }

        /// <summary>
        /// 対象でフォルダを切り替える
        /// </summary>
        /// <param name="folderName">フォルダ名</param>
        public virtual void SetFolder(string folderName)
        {
            // Only the FilerModel's folder changes here; the rows are rebuilt by UpdateFileList,
            // which FileListChangedEventHandler calls once ShowDialog has subscribed it.
            _filerModel?.ChangeDirectory(folderName);
        }

        /// <summary>
        /// 言語を切り替える(IFileDialogCommonViewModelに存在しないため、切替には使用されない)
        /// </summary>
        /// <param name="language"></param>
        public virtual void SetLanguage(int language)
        {
        }

        /// <summary>
        /// ファイルを選択する
        /// </summary>
        /// <param name="fileName">ファイル名</param>
        public virtual void SetSelectedFile(string fileName)
        {
            // Blank names are ignored. The first row whose FileName equals the argument exactly,
            // case included, becomes the selection, and nothing changes if no row matches.
            if (string.IsNullOrWhiteSpace(fileName))
            {
                return;
            }

            foreach (var target in FileListDisplayItems)
            {
                if (target.FileName == fileName)
                {
                    FileListSelectedItem = target;
                    break;
                }
            }
        }

        /// <summary>
        /// ソート順を数字で指定する
        /// </summary>
        /// <param name="sortType">ソート順</param>
        public virtual void SetSort(int sortType)
        {
            // A number is accepted only if it is a defined SortType whose display text appears in
            // SortTypes; any other number leaves the sort unchanged. Setting SelectedSortType
            // re-filters and re-sorts the rows.
            if (Enum.IsDefined(typeof(EnumManager.SortType), sortType) && SortTypes.Any(sort => sort.Text == EnumManager.GetSortTypeString((EnumManager.SortType)Enum.ToObject(typeof(EnumManager.SortType), sortType))))
            {
                SelectedSortType = SortTypes.Where(sort => sort.Text == EnumManager.GetSortTypeString((EnumManager.SortType)Enum.ToObject(typeof(EnumManager.SortType), sortType))).First();
            }
        }

        /// <summary>
        /// 表示方法を数字で指定する
        /// </summary>
        /// <param name="viewType">表示方法</param>
        public virtual void SetViewType(int viewType)
        {

            // Numbers that are not defined ViewType values are ignored.
            if (Enum.IsDefined(typeof(EnumManager.ViewType), viewType))
            {
                var targetViewType = (EnumManager.ViewType)Enum.ToObject(typeof(EnumManager.ViewType), viewType);
                string viewTypeStr = EnumManager.GetViewTypeString(targetViewType);
                SelectedViewType = ViewTypes.Where(t => t.Text == viewTypeStr).FirstOrDefault();
            }


        }

        /// <summary>
        /// ドライブ情報を更新
        /// </summary>
        public virtual void UpdateDrives()
        {
            // Rebuilds the drive list and picks the entry for the FilerModel's current drive.
            // _selectedDrive is written directly, so the setter's directory change runs only in
            // the branches where the current drive is no longer listed.
            var drives = new List<IDropDownButtonItem>();

            if (APIManager.DialogEnvironment == EnumManager.StartupMode.Firmware)
            {
                // 内部記録装置は常に存在
                drives.Add(new DropDownButtonItem() { Text = STRING_INTERNAL, SvgIconResource = EnumManager.GetDriveTypeSvgIconResource(EnumManager.DriveType.INTERNAL) });

                // 外部記録装置はある場合のみ存在
                var extDrive = DriveInfo.GetDrives().Where(d => d.IsReady && d.DriveType == DriveType.Removable);
                // Only the first ready removable drive is used: the EXT entry appears only when
                // such a drive exists, and its root becomes _firmwareExtPath.
                foreach (var target in extDrive)
                {
                    drives.Add(new DropDownButtonItem() { Text = STRING_EXTERNAL, SvgIconResource = EnumManager.GetDriveTypeSvgIconResource(EnumManager.DriveType.EXTERNAL) });
                    
                    _firmwareExtPath = target.RootDirectory.FullName;
                    // This keeps _firmwareExtPath ending in a backslash, which the prefix
                    // replacement in PathSubButton_Click works with.
                    if (_firmwareExtPath.EndsWith("\\") == false)
                    {
                        _firmwareExtPath += "\\";
                    }
                    break; // 1個しかサポートしない前提
                }

                DriveTypes = drives;

                // The binding is told the selection is null while the old entry, which is not in
                // the new list, is dropped; the final pick is announced at the end of the method.
                _selectedDrive = null;
                RaisePropertyChanged(nameof(SelectedDrive));

                // 外部記録装置/内部で表示するドライブを替える
                var current = _filerModel.CurrentDrive;
                var internalDrive = System.IO.Path.GetPathRoot(APIManager.FirmwareInternalRoot);
                // A current drive under the internal root's drive selects INT.
                if (current.StartsWith(internalDrive))
                {
                    _selectedDrive = DriveTypes.FirstOrDefault(d => d.Text == STRING_INTERNAL);
                }
                else
                {
                    // カレントが外部記録装置の場合は外部記録装置を選択
                    if (DriveTypes.Any(d => d.Text == STRING_EXTERNAL))
                    {
                        _selectedDrive = DriveTypes.FirstOrDefault(d => d.Text == STRING_EXTERNAL);
                    }

                    // 外部記録装置が無い場合は内部記録装置に切り替え
                    else
                    {
                        // The current drive is external but no removable drive is ready any more,
                        // so INT is selected and the FilerModel moves to the internal root on the
                        // list box's dispatcher; before the list box is bound the folder is left
                        // as it is.
                        _selectedDrive = DriveTypes.FirstOrDefault(d => d.Text == STRING_INTERNAL);
                        if (_fileListBox != null)
                        {
                            _fileListBox.Dispatcher.Invoke(() =>
                            {
                                _filerModel?.ChangeDirectory(APIManager.FirmwareInternalRoot);
                            });
                        }
                    }
                }
            }
            else
            {
                // Readyかつ固定(HDD/SSD/USB)
                DriveTypes = DriveInfo.GetDrives().Where(d => d.IsReady && (d.DriveType == DriveType.Fixed || d.DriveType == DriveType.Removable))
                                                    .Select(s =>
                                                    {
                                                        // Removable drives get the external icon and fixed
                                                        // drives the internal one; the name loses its
                                                        // backslash, so C:\ is shown as C:.
                                                        var dt = (s.DriveType == DriveType.Removable) ? EnumManager.DriveType.EXTERNAL : EnumManager.DriveType.INTERNAL;
                                                        return (IDropDownButtonItem)new DropDownButtonItem() { Text = s.Name.Replace("\\", ""), SvgIconResource = EnumManager.GetDriveTypeSvgIconResource(dt) };
                                                    }).ToList();

                // 初期値は今見ているドライブとなるように内部で変更する
                var selected = DriveTypes.FirstOrDefault(d => _filerModel.CurrentDrive.StartsWith(d.Text));
                // The first entry that the current drive starts with is chosen, with the same
                // clear-and-raise step as the Firmware branch.
                if (selected != null)
                {
                    _selectedDrive = null;
                    RaisePropertyChanged("SelectedDrive");
                    _selectedDrive = selected;
                }
                else
                {
                    // If the current drive is no longer listed, the first listed drive is chosen
                    // and, once the list box is bound, the FilerModel moves to it.
                    _selectedDrive = DriveTypes.FirstOrDefault();

                    if (_fileListBox != null)
                    {
                        _fileListBox.Dispatcher.Invoke(() =>
                        {
                            _filerModel?.ChangeDirectory(_selectedDrive.Text);
                        });
                    }
                }
            }

            // Both notifications come last, so the view sees the new list and its matching
            // selection together.
            RaisePropertyChanged(nameof(DriveTypes));
            RaisePropertyChanged(nameof(SelectedDrive));
        }

        /// <summary>
        /// PlotModelテーマ色を更新
        /// </summary>
        public virtual void UpdatePlotModelTextColor()
        {
            // Each CustomTextAnnotation except REF is recoloured with the theme's trace text
            // colour, and the plot is redrawn after each one.
            if (_plotModel == null)
                return;

            foreach (var item in _plotModel.Annotations)
            {
                //REFを除外
                if (item is CustomTextAnnotation textAnnotation)
                {
                    if (textAnnotation.Text == "REF")
                        continue;

                    CustomTextAnnotation.SetTextColor(textAnnotation, Control.EnumManager.OsaColorKey.TraceTextColor);
                    UpdatePlot();
                }
            }
            return;
        }

        /// <summary>
        /// 選択アイテムのタイプを取得
        /// </summary>
        /// <returns>選択アイテムのタイプ</returns>
        public EnumManager.FileType GetFileType()
        {
            if (SelectedFilter is FileTypeDropDownButtonItem fileTypeFilter)
            {
                return fileTypeFilter.Type;
            }
            // 未初期化の場合は、デフォルト値として全件取得を行う
            return EnumManager.FileType.FILE_ALL;
        }

        /// <summary>
        /// ファイルフィルタを設定
        /// </summary>
        /// <param name="fileType"></param>
        public virtual void SetFileType(int fileType)
        {
            var targetFileType = (EnumManager.FileType)fileType;
            // The number is cast without a range check. If no filter entry has that type,
            // SelectedFilter becomes null and the rows are rebuilt with every file type, since
            // GetAppliedFilterAndSortList treats a missing filter as FILE_ALL.
            SelectedFilter = FilterTypes.OfType<FileTypeDropDownButtonItem>().FirstOrDefault(f => f.Type == targetFileType);
        }

        /// <summary>フォルダやファイルのアイテムをダブルクリックする動作をするメソッド</summary>
        /// <param name = "changeTarget">フォルダやファイルのアイテム</param>
        protected virtual void ChangeDirectory(FileItemModel changeTarget)
        {
            if (changeTarget == null)
            {
                return;
            }

            // Files are ignored here; only folders are entered.
            if (changeTarget.IsDirectory)
            {
                _filerModel.ChangeDirectory(changeTarget.FullPath);
            }
        }

        /// <summary>
        /// キー操作を処理
        /// </summary>
        /// <param name="args">押し下げられたキー</param>
        protected virtual void ProcKeyDown(KeyEventArgs args)
        {
            // Arrow keys only move the cursor and the pending item, through SetSelectedFile;
            // nothing is committed until Enter. SetSelectedFile ignores targets out of range, so a
            // move past either end does nothing.
            switch (args.Key)
            {
                case Key.Up:
                    // In thumbnail view Up and Down jump a whole row of ThumbnailStep cells: with
                    // a step of 4 from index 5, Up goes to 1 and Down to 9. In the other views
                    // they move by one.
                    if (EnumManager.GetViewType(_selectedViewType.Text) == EnumManager.ViewType.VIEW_THUMBNAIL)
                    {
                        SetSelectedFile(_fileListSelectedIndex - ThumbnailStep);
                    }
                    else
                    {
                        SetSelectedFile(_fileListSelectedIndex - 1);
                    }

                    break;
                case Key.Down:
                    if (EnumManager.GetViewType(_selectedViewType.Text) == EnumManager.ViewType.VIEW_THUMBNAIL)
                    {
                        SetSelectedFile(_fileListSelectedIndex + ThumbnailStep);
                    }
                    else
                    {
                        SetSelectedFile(_fileListSelectedIndex + 1);
                    }

                    break;

                // In the list and preview views Left moves forward by one item and Right moves
                // back by one; in thumbnail view Left moves back and Right forward.
                case Key.Left:
                    if (EnumManager.GetViewType(_selectedViewType.Text) == EnumManager.ViewType.VIEW_THUMBNAIL)
                    {
                        SetSelectedFile(_fileListSelectedIndex - 1);
                    }
                    else
                    {
                        SetSelectedFile(_fileListSelectedIndex + 1);
                    }

                    break;

                case Key.Right:
                    if (EnumManager.GetViewType(_selectedViewType.Text) == EnumManager.ViewType.VIEW_THUMBNAIL)
                    {
                        SetSelectedFile(_fileListSelectedIndex + 1);
                    }
                    else
                    {
                        SetSelectedFile(_fileListSelectedIndex - 1);
                    }

                    break;

                case Key.Back:
                    UpDir();
                    break;

                case Key.Enter:

                    // Enter after an arrow move commits the pending item as the selection. Enter
                    // on the item already committed opens it if it is a folder in single
                    // selection, or toggles it in multi-selection.
                    if (_fileListSelectedItem != _fileListTempSelectedItem || _fileListSelectedItem == null)
                    {
                        FileListSelectedItem = FileListTempSelectedItem;
                    }
                    else
                    {
                        if (IsMultiSelection == false && _fileListSelectedItem.IsDirectory)
                        {
                            _filerModel.ChangeDirectory(_fileListSelectedItem.FullPath);
                        }
                        else if (IsMultiSelection == true)
                        {
                            // Assigning the same item again runs the multi-selection branch of the
                            // setter, which flips its IsSelected.
                            FileListSelectedItem = FileListSelectedItem;
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Previewパネルの表示を更新する
        /// </summary>
        protected virtual void UpdatePreviewContent()
        {
            // A trace file gets a new plot and its thumbnail, and an image file is loaded as a
            // bitmap; the cursor item must not be null here.
            if (_fileListCursorItem.IsOsaTraceFile)
            {
                UpdatePlotModel();
                UpdatePlot();
                UpdatePreviewCondition();
            }

            if (_fileListCursorItem.IsImageFile)
            {
                SelectedImageSource = FileOperationHelper.CreateBitmapImage(_fileListCursorItem.FullPath);
                // Freezing makes the bitmap read-only and usable from any thread.
                SelectedImageSource?.Freeze();
            }
        }

        /// <summary>
        /// Previewパネルの表示条件を更新する
        /// </summary>
        protected virtual void UpdatePreviewCondition()
        {
            _fileListCursorItem.InitThumbnail();
        }

        /// <summary>
        /// Clears the plot, its controller and the image through their setters, so each change is
        /// raised and the preview pane empties.
        /// </summary>
        protected virtual void DisposePreviewSource()
        {
            PlotController = null;
            PlotModel = null;
            SelectedImageSource = null;
        }

        protected virtual void UpdatePlotModel()
        {

            // UnbindAll removes the default bindings first, leaving pan on left-button drag, zoom
            // on the wheel and touch pan or zoom.
            var controller = new PlotController();
            controller.UnbindAll();
            controller.BindMouseDown(OxyMouseButton.Left, PlotCommands.PanAt);
            controller.BindMouseWheel(PlotCommands.ZoomWheel);
            controller.BindTouchDown(PlotCommands.PanZoomByTouch);

            PlotController = controller;

            // The field is assigned now, but the PlotModel change is raised only at the end, so an
            // early return leaves the bound plot as it was.
            _plotModel = new PlotModel
            {

                PlotAreaBackground = OxyColors.Black,
                
                PlotMargins = new OxyThickness(30, 65, 25, 65), //left, top, right, bottom (横軸ラベル化に伴い調整)
            };

            TraceModel traceData = new TraceModel();
            // The trace is read from the cursor item's file with the current MeasArea; without
            // trace data the method stops here, having set only the controller.
            traceData.GenerateTraceDataFromFile(_fileListCursorItem.FullPath, this.MeasArea);

            if(traceData.HasTraceData == false)
            {
                return;
            }

            // The bottom and left axes carry the data: they pan and zoom but draw no labels,
            // because the labels are drawn as annotations that follow AxisChanged.
            LinearAxis xAxis = new LinearAxis
            {
                Position = AxisPosition.Bottom,
                AbsoluteMinimum = 0,
                AbsoluteMaximum = 100,
                MajorGridlineStyle = LineStyle.None,
                MinorGridlineStyle = LineStyle.None,
                TickStyle = OxyPlot.Axes.TickStyle.None,
                IsPanEnabled = true,
                IsZoomEnabled = true,
                MajorStep = 10,
                MinorGridlineThickness = 0,
                AxislineStyle = LineStyle.None,
                LabelFormatter = (d) => { return string.Empty; },
                //横軸ラベル化に伴い左右マージンを広げる
                AxisDistance = 42,
                FontSize = 14,
            };
            LinearAxis yAxis = new LinearAxis
            {
                Position = AxisPosition.Left,
                AbsoluteMinimum = 0,
                AbsoluteMaximum = 100,
                MajorGridlineStyle = LineStyle.None,
                MinorGridlineStyle = LineStyle.None,
                TickStyle = OxyPlot.Axes.TickStyle.None,
                IsPanEnabled = true,
                IsZoomEnabled = true,
                MajorStep = 10,
                MinorGridlineThickness = 0,
                AxislineStyle = LineStyle.None,
                LabelFormatter = (d) => { return string.Empty; },
                //横軸ラベル化に伴い左右マージンを広げる
                AxisDistance = 42,
                FontSize = 14,
            };
            // These two fixed axes span 0 to 100 with a dashed major line every 10, drawing a 10
            // by 10 division grid that stays put while the data axes pan and zoom.
            LinearAxis xAxisDivV = new LinearAxis
            {
                AxislineColor = OxyColors.LightGray,
                MajorGridlineColor = OxyColors.LightGray,
                Position = AxisPosition.Bottom,
                AbsoluteMinimum = 0,
                AbsoluteMaximum = 100,
                MajorGridlineStyle = LineStyle.Dash,
                MinorGridlineStyle = LineStyle.None,
                TickStyle = OxyPlot.Axes.TickStyle.None,
                IsPanEnabled = false,
                IsZoomEnabled = false,
                MajorStep = 10,
                MinorGridlineThickness = 0,
                AxislineStyle = LineStyle.Solid,
                LabelFormatter = (d) => { return string.Empty; },
            };
            LinearAxis yAxisDivH = new LinearAxis
            {
                AxislineColor = OxyColors.LightGray,
                MajorGridlineColor = OxyColors.LightGray,
                Position = AxisPosition.Left,
                AbsoluteMinimum = 0,
                AbsoluteMaximum = 100,
                MajorGridlineStyle = LineStyle.Dash,
                MinorGridlineStyle = LineStyle.None,
                TickStyle = OxyPlot.Axes.TickStyle.None,
                IsPanEnabled = false,
                IsZoomEnabled = false,
                MajorStep = 10,
                MinorGridlineThickness = 0,
                AxislineStyle = LineStyle.Solid,
                LabelFormatter = (d) => { return string.Empty; },
            };
            
            var traceDataX = traceData.TraceDataX;
            var traceDataYdatalogScale = traceData.GetTraceDataY(traceData.YScaleType);

            int samplingPoints = traceData.SamplingPoints;

            int digit;

            // The X and Y arrays are paired point by point, so both must hold at least
            // SamplingPoints values.
            List<DataPoint> dataPoints = new List<DataPoint>();
            for(int i = 0; i < samplingPoints; i++)
            {
                dataPoints.Add(new DataPoint(traceDataX[i], traceDataYdatalogScale[i]));
            }

            LineSeries lineSeries = new LineSeries
            {
                FontSize = 0,
            };
            string unitStr = traceData.GetUnitStr();
            // Labels on the X axis get four decimals for dB traces and three for any other unit.
            string digits = traceData.Unit == (int)EnumCcMiddlewareFileSaveLoadParameter.TraceDataUnit.dB ? "F4" : "F3";

            //TRIサポート追加
            if (dataPoints.FirstOrDefault().X < dataPoints.LastOrDefault().X)//defaultのデータを考慮し、ASCディング時に考慮
            {
                // 軸変更・軸移動時にラベルが追従するようイベントに登録するため
                // ラベルをXAxisの機能に依存しない別ロジックで実装する
                double minX = dataPoints.FirstOrDefault().X;
                // With increasing X, the axis limits are set from the first and last sample, and
                // the left, centre and right labels show those values. For example, 1500 and 1600
                // with F3 give 1500.000, 1550.000 and 1600.000, each followed by the unit.
                double maxX = dataPoints.LastOrDefault().X;
                double middleX = (minX + maxX) / 2;

                // 軸のプロパティを設定
                xAxis.AbsoluteMinimum = minX;
                xAxis.AbsoluteMaximum = maxX;
                xAxis.Minimum = minX;
                xAxis.Maximum = maxX;

                // 軸ラベル(左上、左右、中央上)
                var xLeftText = CustomTextAnnotation.CreateCustomTextAnnotation(0.0, 1.0, 55.0, -45.0,
                                                                               minX.ToString(digits)
                                                                               + " "
                                                                               + unitStr,
                                                                               14);
                var xRightText = CustomTextAnnotation.CreateCustomTextAnnotation(1.0, 1.0, 25.0, -45.0,
                                                                               maxX.ToString(digits)
                                                                               + " "
                                                                               + unitStr,
                                                                               14);
                var xMiddleText = CustomTextAnnotation.CreateCustomTextAnnotation(0.5, 1.0, 50.0, -45.0,
                                                                               middleX.ToString(digits)
                                                                               + " "
                                                                               + unitStr,
                                                                               14);
                _plotModel.Annotations.Add(xLeftText);
                _plotModel.Annotations.Add(xRightText);
                _plotModel.Annotations.Add(xMiddleText);

                // After any pan or zoom the three labels are rewritten from the axis's actual
                // range, so they always show the visible span.
                xAxis.AxisChanged += (sender, e) =>
                {
                    xLeftText.Text = xAxis.ActualMinimum.ToString(digits) + " " + unitStr;
                    xRightText.Text = xAxis.ActualMaximum.ToString(digits) + " " + unitStr;
                    xMiddleText.Text = ((xAxis.ActualMinimum + xAxis.ActualMaximum) / 2).ToString(digits) + " " + unitStr;
                };

                lineSeries.ItemsSource = dataPoints;
            }
            else
            {
                // If X does not increase, including empty data where FirstOrDefault yields a
                // default point, all three labels show the first X value and the X axis keeps its
                // 0 to 100 range.
                double minX = dataPoints.FirstOrDefault().X;
                double maxX = minX;
                double middleX = minX;
              
                var xLeftText = CustomTextAnnotation.CreateCustomTextAnnotation(0.0, 1.0, 55.0, -45.0,
                                                               minX.ToString(digits)
                                                               + " "
                                                               + unitStr,
                                                               14);
                var xRightText = CustomTextAnnotation.CreateCustomTextAnnotation(1.0, 1.0, 25.0, -45.0,
                                                               maxX.ToString(digits)
                                                               + " "
                                                               + unitStr,
                                                               14);
                var xMiddleText = CustomTextAnnotation.CreateCustomTextAnnotation(0.5, 1.0, 50.0, -45.0,
                                                               middleX.ToString(digits)
                                                               + " "
                                                               + unitStr,
                                                               14);
                

                _plotModel.Annotations.Add(xLeftText);
                _plotModel.Annotations.Add(xRightText);
                _plotModel.Annotations.Add(xMiddleText);

                // In this branch the series takes Y data decimated to 800 points by TraceHelper
                // instead of the paired points.
                var marginData = TraceHelper.DecimateTraceData(traceData.GetTraceDataY(traceData.YScaleType), 800);


                lineSeries.ItemsSource = marginData;
                
            }

            var yAxisValues = traceData.GetVerDisplayValues();

            // The first display value is taken as the top of the Y axis and the last as the
            // bottom.
            yAxis.AbsoluteMinimum = yAxisValues.LastOrDefault();
            yAxis.AbsoluteMaximum = yAxisValues.FirstOrDefault();
            yAxis.Minimum = yAxisValues.LastOrDefault();
            yAxis.Maximum = yAxisValues.FirstOrDefault();

            _plotModel.Axes.Add(xAxis);
            _plotModel.Axes.Add(yAxis);
            _plotModel.Axes.Add(xAxisDivV);
            _plotModel.Axes.Add(yAxisDivH);

            var yTexts = new CustomTextAnnotation[6];
            // The six label places always get six values over the axis range, as after a pan or
            // zoom; an 8- or 12-division scale gives another count of its own.
            var labelValues = traceData.GetVerDisplayValues(yAxisValues.FirstOrDefault(), yAxisValues.LastOrDefault());

            // Digit count and radix used to truncate labels; for 2 digits the radix is 100.
            digit = traceData.GetVerticalDigits();
            var radix = Math.Pow(10, digit);

            // The six labels run up the left edge at relative heights 0, 0.2 and so on up to 1.0,
            // with a Y offset of 80 - 29.5 i, from 80 for i = 0 down to -67.5 for i = 5.
            for (var i = 0; i < 6; ++i)
            {
                var relativeX = 0.0;
                var relativeY = 0.2 * i;
                var x = 0.0;
                var y = 80.0 - 29.5 * i;

                string text;
                if (digit == 1)
                {
                    // With one digit, a datalog scale rounds to a whole number before formatting,
                    // so 12.7 shows as 13.0; any other scale rounds to one place.
                    if (traceData.YScaleType == (int)EnumCcMiddlewareFileSaveLoadParameter.YScaleType.dbDatalog)
                    {
                        text = Math.Round(labelValues[i]).ToString("f1");
                    }
                    else
                    {
                        text = Math.Round(labelValues[i], 1).ToString("f1");
                    }
                }
                else
                {
                    // With another digit count, the dB scale formats with rounding, while any
                    // other scale truncates: for 2 digits, -12.349 becomes Truncate(-1234.9) / 100
                    // = -12.34.
                    if (traceData.YScaleType == (int)EnumCcMiddlewareFileSaveLoadParameter.YScaleType.db)
                    {
                        text = labelValues[i].ToString("f" + digit);
                    }
                    else
                    {
                        text = (Math.Truncate(labelValues[i] * radix) / radix).ToString("f" + digit);
                    }
                }

                yTexts[i] = CustomTextAnnotation.CreateCustomTextAnnotation(relativeX, relativeY, x, y, text, 14);
            }           

            // After a pan or zoom the six labels are recomputed from the axis's actual maximum and
            // minimum, always with truncation, whatever the scale type.
            yAxis.AxisChanged += (sender, e) =>
            {
                var values = traceData.GetVerDisplayValues(yAxis.ActualMaximum, yAxis.ActualMinimum);
                for (var i = 0; i < 6; ++i)
                {
                    yTexts[i].Text = (Math.Truncate(values[i] * radix) / radix).ToString("f" + digit);
                }
            };

            foreach (var item in yTexts)
            {
                _plotModel.Annotations.Add(item);
            }

            // Datalog scales add a REF label with a black background, at Y offset 50.5 for the
            // datalog-scale type and 20.0 for the plain datalog type; UpdatePlotModelTextColor
            // finds it by its text.
            if (traceData.YScaleType == (int)EnumCcMiddlewareFileSaveLoadParameter.YScaleType.dbDatalog || traceData.YScaleType == (int)EnumCcMiddlewareFileSaveLoadParameter.YScaleType.dbDatalogscale)
            {
                var refLevelTitleX = traceData.YScaleType == (int)EnumCcMiddlewareFileSaveLoadParameter.YScaleType.dbDatalogscale ? 50.5 : 20.0;
                var reflevelTitleDatalog = CustomTextAnnotation.CreateCustomTextAnnotation(0, 0.2, 30.0, refLevelTitleX,
                                                                               "REF",
                                                                                14);
                reflevelTitleDatalog.Background = OxyColors.Black;
                reflevelTitleDatalog.TextColor = OxyColor.FromRgb(230, 230, 230);
                _plotModel.Annotations.Add(reflevelTitleDatalog);
            }

            var reflevelUnit = CustomTextAnnotation.CreateCustomTextAnnotation(0, 0.235, -5.0, 50.5,
                                                                               traceData.GetRefLevelUnit(),
                                                                                traceData.GetRefLevelUnitFontSize());
            _plotModel.Annotations.Add(reflevelUnit);

            // The trace is drawn white under the light theme and cyan under any other theme.
            if (ThemeManager.GetTheme() == Control.EnumManager.Themes.LIGHT)
            {
                lineSeries.Color = OxyColors.White;
            }
            else
            {
                lineSeries.Color = OxyColor.FromRgb(0, 255, 255);
            }

            _plotModel.Series.Add(lineSeries);

            // Assigning through the property raises the change that shows the finished plot.
            PlotModel = _plotModel;
        }

        protected virtual void UpdatePlot()
        {
            // InvalidatePlot(true) makes OxyPlot read the series data again before it redraws; the
            // property change is raised as well for the view's binding.
            PlotModel?.InvalidatePlot(true);

            RaisePropertyChanged(nameof(PlotModel));
        }

        /// <summary>
        /// Previewパネルの表示を更新する
        /// </summary>
        private void UpdateSelectedItemInfo()
        {
            // Nothing happens without a cursor item. In preview view the pane is cleared and
            // rebuilt; in thumbnail view the pop-up is placed only for OSA files. Scroll events
            // also call this, so in preview view each scroll rebuilds the preview.
            if (_fileListCursorItem != null)
            {
                EnumManager.ViewType viewType = EnumManager.GetViewType(_selectedViewType.Text);

                if (viewType == EnumManager.ViewType.VIEW_PREVIEW)
                {
                    DisposePreviewSource();


                    UpdatePreviewContent();
                }

                if (viewType == EnumManager.ViewType.VIEW_THUMBNAIL)
                {
                    if (_fileListCursorItem.IsOsaFile)
                    {
                        UpdateThumbnailInfo(_fileListCursorItem);
                    }
                }
            }
        }

        protected virtual void UpdateThumbnailInfo(FileItemModel fileItemModel)
        {
            if (_fileListBox == null) return;
            // An item has a container only while it is realized; an item virtualized away hides
            // the pop-up.
            var listBoxItem = _fileListBox.ItemContainerGenerator.ContainerFromItem(fileItemModel) as ListBoxItem;

            if (listBoxItem != null)
            {
                // プレビューに対する相対位置調整用
                var scale = Control.Helpers.UIHelper.GetVisualScale(_fileListBox);
                // Screen positions are divided by the visual scale so they are in the same units
                // as ActualWidth and ActualHeight.
                Point lpRelativeCandidate = _fileListBox.PointToScreen(new Point(0, 0));
                Point pRelativeCandidate = listBoxItem.PointToScreen(new Point(0, 0));

                // ListBoxの右下 Y座標
                var lpBottom = _fileListBox.ActualHeight + (lpRelativeCandidate.Y / scale);
                var lpRight = _fileListBox.ActualWidth + (lpRelativeCandidate.X / scale);
                var lpRelativeTop = lpRelativeCandidate.Y / scale;
                var lpRelativeLeft = lpRelativeCandidate.X / scale;
                var pItemHeight = listBoxItem.ActualHeight;
                var pItemWidth = listBoxItem.ActualWidth;

                // The pop-up shows whenever the item's rectangle overlaps the list box's
                // rectangle, even partly.
                if (((pRelativeCandidate.X / scale) + pItemWidth) < lpRelativeLeft ||
                    ((pRelativeCandidate.Y / scale) + pItemHeight) < lpRelativeTop ||
                    (pRelativeCandidate.X / scale) > lpRight ||
                    (pRelativeCandidate.Y / scale) > lpBottom)
                {
                    // 視野内でない場合は情報表示を無効化
                    IsThumbnailInfoVisible = false;
                }
                else
                {
                    IsThumbnailInfoVisible = true;
                }

                // The pop-up goes below the item unless it would pass the list box's bottom, and
                // then above it. For an item at top 400 with height 150, a pop-up height of 103
                // and a list bottom of 600, 550 + 103 = 653 > 600, so top becomes 400 - 103 = 297.
                double top = (pRelativeCandidate.Y / scale) + pItemHeight;
                if ((top + ThumbnailInfoHeight) > lpBottom)
                {
                    top = (pRelativeCandidate.Y / scale) - ThumbnailInfoHeight;
                }

                // Stored relative to the list box's top edge.
                ThumbnailTop = top - (lpRelativeCandidate.Y / scale);
                double left = (pRelativeCandidate.X / scale);
                // Horizontal placement follows the item's grid slot: RIGHT aligns the right edges,
                // the two centre slots centre the pop-up on the item, and any other slot aligns
                // the left edges.
                switch (SelectedFilePosition)
                {
                    case EnumManager.ThumbnailPosition.RIGHT:
                        left = (pRelativeCandidate.X / scale) + pItemWidth - ThumbnailInfoWidth;
                        break;
                    case EnumManager.ThumbnailPosition.CENTER_LEFT:
                    case EnumManager.ThumbnailPosition.CENTER_RIGHT:
                        left = (pRelativeCandidate.X / scale) + (pItemWidth / 2) - (ThumbnailInfoWidth / 2);
                        break;
                    case EnumManager.ThumbnailPosition.NONE:
                        break;
                }

                ThumbnailLeft = left - (lpRelativeCandidate.X / scale);

                RaisePropertyChanged("ThumbnailTop");
                RaisePropertyChanged("ThumbnailLeft");

            }
            else
            {
                IsThumbnailInfoVisible = false;
            }
        }

        /// <summary>
        /// ファイルリストの表示位置を一番上にリセットする
        /// </summary>
        protected virtual void ScrollViewToTop()
        {
            if(_fileListBox != null)
            {
                var sp = AttachedPropertyHelper.GetScrollViewer(_fileListBox) as ScrollViewer;
                sp?.ScrollToVerticalOffset(0);
            }
        }

        /// <summary>
        /// ファイルリストの表示位置をずらす
        /// </summary>
        protected void SetScrollViewerVerticalOffset(int index)
        {
            // Converts an item index into a vertical offset. List and preview rows are 59.5 high,
            // so index 4 gives 238. Thumbnail rows are 179 high and hold ThumbnailStep items, so
            // index 7 with a step of 3 gives (7 / 3) * 179 = 358 by integer division;
            // ThumbnailStep must be nonzero in that view.
            if(_fileListBox != null)
            {
                var sp = AttachedPropertyHelper.GetScrollViewer(_fileListBox) as ScrollViewer; 
                if (sp != null)
                {
                    if (FileListDisplayItems != null)

                    {
                        var viewTypeValue = EnumManager.GetViewType(_selectedViewType.Text);
                        var offsetCandidate = 0.0;
                        var contentHeight = 59.5;
                        switch (viewTypeValue)
                        {
                            case EnumManager.ViewType.VIEW_LIST:
                                offsetCandidate = (contentHeight * index);
                                break;
                            case EnumManager.ViewType.VIEW_THUMBNAIL:
                                offsetCandidate = (index / ThumbnailStep) * 179;
                                break;
                            case EnumManager.ViewType.VIEW_PREVIEW:
                                offsetCandidate = (contentHeight * index);
                                break;
                        }
                        if (!double.IsNaN(offsetCandidate))
                        {
                            sp.ScrollToVerticalOffset(offsetCandidate);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// ファイルリストの表示位置をずらす
        /// </summary>
        protected void SetScrollViewerVerticalOffset(double offset)
        {
            if (_fileListBox != null)
            {
                var sp = AttachedPropertyHelper.GetScrollViewer(_fileListBox) as ScrollViewer;
                if (sp != null && this.FileListDisplayItems != null)
                {
                    sp.ScrollToVerticalOffset(offset);
                }
            }
        }

        /// <summary>
        /// ファイルリストの表示位置を取得する
        /// </summary>
        protected double GetScrollViewerVerticalOffset()
        {
            // Gives 0 when the list box, its scroll viewer or the rows are not available.
            var offsetCandidate = 0.0;
            if (_fileListBox != null)
            {
                var sp = AttachedPropertyHelper.GetScrollViewer(_fileListBox) as ScrollViewer;
                if (sp != null && this.FileListDisplayItems != null)
                {
                    offsetCandidate = sp.VerticalOffset;
                }
            }
            return offsetCandidate;
        }

        /// <summary>
        /// ファイル一覧表示用リストを指定されたソート順で操作する
        /// </summary>
        /// <param name="sortType">ソート順</param>
        protected virtual void Sort(int sortType)
        {
            // Sort numbers that are not defined SortType values fall back to name ascending.
            if (Enum.IsDefined(typeof(EnumManager.SortType), sortType))
            {
                Sort((EnumManager.SortType)Enum.ToObject(typeof(EnumManager.SortType), sortType));
            }
            else
            {
                Sort(EnumManager.SortType.SORT_NAME_ASCENDING);
            }
        }

        protected virtual void Sort(EnumManager.SortType sortType)
        {
            // Reorders the current rows without re-filtering them: the key depends on the sort
            // type, unknown values sort by name, and a final stable ordering puts folders first
            // while keeping that order.
            IOrderedEnumerable<FileItemModel> sorted = FileListDisplayItems.OrderBy(f => f.FileName);

            switch (sortType)
            {
                case EnumManager.SortType.SORT_TYPE_DESCENDING: //Descending
                    sorted = FileListDisplayItems.OrderByDescending(f => f.Extension);
                    break;
                case EnumManager.SortType.SORT_DATE_DESCENDING: //Descending
                    sorted = FileListDisplayItems.OrderByDescending(f => f.UpdateTime);
                    break;
                case EnumManager.SortType.SORT_LABEL_DESCENDING: //Descending
                    sorted = FileListDisplayItems.OrderByDescending(f => f.Label);
                    break;
                case EnumManager.SortType.SORT_NAME_DESCENDING: //Descending
                    sorted = FileListDisplayItems.OrderByDescending(f => f.FileName);
                    break;
                case EnumManager.SortType.SORT_TYPE_ASCENDING: //Ascending
                    sorted = FileListDisplayItems.OrderBy(f => f.Extension);
                    break;
                case EnumManager.SortType.SORT_DATE_ASCENDING: //Ascending
                    sorted = FileListDisplayItems.OrderBy(f => f.UpdateTime);
                    break;
                case EnumManager.SortType.SORT_LABEL_ASCENDING: //Ascending
                    sorted = FileListDisplayItems.OrderBy(f => f.Label);
                    break;
                case EnumManager.SortType.SORT_NAME_ASCENDING: //Ascending
                default:
                    sorted = FileListDisplayItems.OrderBy(f => f.FileName);
                    break;
            }

            FileListDisplayItems = new ObservableCollection<FileItemModel>(sorted.OrderByDescending(f => f.IsDirectory));

            RaisePropertyChanged(nameof(FileListDisplayItems));
        }

        /// <summary>
        /// ファイル一覧表示用リストを処理する
        /// </summary>
        /// <param name="index">対象ファイルのインデックス</param>
        protected virtual void SetSelectedFile(int index)
        {
            // Moves the cursor to a row, scrolls the row into view and records it as the pending
            // item; the committed selection is not changed.
            if (FileListDisplayItems == null)
            {
                return;
            }

            int listLength = FileListDisplayItems.Count;

            if (listLength <= 0)
            {
                return;
            }

            // Indexes outside 0 to Count - 1 are ignored, which stops the arrow keys at both ends.
            if ((index < 0) || (listLength - 1 < index))
            {
                return;
            }

            // The previous index tells which way the move went, so the thumbnail scroll below goes
            // up or down by one row.
            int backupIndex = this._fileListSelectedIndex;

            FileListCursorItem = FileListDisplayItems[index];

            // Without a bound list box only the cursor moves; the index and the pending item stay
            // as they were.
            if (_fileListBox != null)
            {
                _fileListBox.Dispatcher.Invoke(() =>
                {
                    // ContainerFromIndex gives null for rows that virtualization has not realized,
                    // and the else branch then scrolls one row without measuring.
                    ListBoxItem itemContainer = (ListBoxItem)_fileListBox.ItemContainerGenerator.ContainerFromIndex(index);

                    // データが存在していた場合
                    if (itemContainer != null)
                    {
                        // スクロールバーの位置を見て表示位置を調整
                        if (_selectedViewType.Text == EnumManager.GetViewTypeString(EnumManager.ViewType.VIEW_THUMBNAIL))
                        {
                            // Thumbnailの場合

                            if (AttachedPropertyHelper.GetScrollViewer(_fileListBox) is ScrollViewer sp)
                            {
                                if (_thumbnailPanel != null)
                                {
                                    var scrollViewerHeight = sp.ActualHeight;
                                    var scrollOffSet = sp.VerticalOffset;
                                    // The item's top relative to the list box. The item counts as
                                    // out of view if its top is above 0, or if its bottom, less
                                    // 0.5 for rounding, is past the viewer's height.
                                    var itemOffSet = itemContainer.TranslatePoint(new Point(0, 0), _fileListBox).Y;

                                    //表示に欠けが出るのを補正する為、0.5の微調整を実施
                                    if (((itemOffSet + itemContainer.ActualHeight - 0.5) > scrollViewerHeight) || (itemOffSet < 0))
                                    {
                                        if (backupIndex > index)
                                        {
                                            // Moving back scrolls up one cell height, or to the
                                            // top when no more than one cell remains above; moving
                                            // forward scrolls down one, or to the end when less
                                            // than one remains below.
                                            if ((scrollOffSet - 0.0) <= _thumbnailPanel.ChildHeight)// ヘッダー分だけによる判定
                                            {
                                                sp.ScrollToTop();
                                            }
                                            else
                                            {
                                                sp.ScrollToVerticalOffset(scrollOffSet - 0.0 - _thumbnailPanel.ChildHeight);
                                            }
                                        }
                                        else
                                        {
                                            if ((sp.ScrollableHeight - scrollOffSet) < _thumbnailPanel.ChildHeight)
                                            {
                                                sp.ScrollToEnd();
                                            }
                                            else
                                            {
                                                sp.ScrollToVerticalOffset(_thumbnailPanel.ChildHeight + scrollOffSet);
                                            }
                                        }
                                    }

                                    sp.UpdateLayout();
                                }
                            }
                        }
                        else
                        {
                            // Thumbnail以外の場合

                            if (_listPanel != null)
                            {
                                // The list and preview views ask the panel to bring the row into
                                // view.
                                _listPanel.BringIndexIntoViewPublic(index);
                            }
                        }
                    }
                    // それ以外
                    else
                    {
                        // データが存在しなかった場合はひとつ前の画面に一行足すようにずらす。
                        if (_selectedViewType.Text == EnumManager.GetViewTypeString(EnumManager.ViewType.VIEW_THUMBNAIL))
                        {
                            // Thumbnailの場合

                            if (AttachedPropertyHelper.GetScrollViewer(_fileListBox) is ScrollViewer sp)
                            {
                                if (_thumbnailPanel != null)
                                {

                                    var scrollOffSet = sp.VerticalOffset;

                                    if (backupIndex > index)
                                    {
                                        if ((scrollOffSet - 0.0) <= _thumbnailPanel.ChildHeight)// ヘッダー分だけによる判定
                                        {
                                            sp.ScrollToTop();
                                        }
                                        else
                                        {
                                            sp.ScrollToVerticalOffset(scrollOffSet - 0.0 - _thumbnailPanel.ChildHeight);
                                        }
                                    }
                                    else
                                    {
                                        // Here a remainder of exactly one cell also scrolls to the
                                        // end, whereas the realized-item branch tests with less
                                        // than.
                                        if ((sp.ScrollableHeight - scrollOffSet) <= _thumbnailPanel.ChildHeight)
                                        {
                                            sp.ScrollToEnd();
                                        }
                                        else
                                        {
                                            sp.ScrollToVerticalOffset(_thumbnailPanel.ChildHeight + scrollOffSet);
                                        }
                                    }

                                    sp.UpdateLayout();
                                }
                            }
                        }
                        // Thumbnail以外の場合
                        else
                        {
                            if (_listPanel != null)
                            {
                                _listPanel.BringIndexIntoViewPublic(index);
                            }
                        }
                    }

                    // Both values are set on the dispatcher after scrolling, so Enter commits the
                    // row just reached.
                    FileListSelectedIndex = index;
                    FileListTempSelectedItem = FileListDisplayItems[index];
                });
            }

        }

        /// <summary>
        /// Refills the breadcrumb with a button per folder segment, separated by arrows, then drops
        /// leading segments until it fits inside _pathBorder; _pathBorder must be bound whenever
        /// the panel is.
        /// </summary>
        protected void UpdatePathStackPanel()
        {
            if(_pathStackPanel == null)
            {
                return;
            }

            // 実行の前にはまず作ってある部分を削除
            _pathStackPanel.Children.Clear();


            // 現在のディレクトリ
            string currentPath = _filerModel.CurrentDir;

            // ファームウェアで動いている場合は記録装置名に置き換える
            if (APIManager.DialogEnvironment == EnumManager.StartupMode.Firmware)
            {
                // In Firmware mode the internal root prefix becomes INT. Any other path has its
                // first segment, up to the first backslash, replaced by EXT, so E:\logs shows as
                // EXT\logs.
                if (currentPath.StartsWith(APIManager.FirmwareInternalRoot))
                {
                    // Firmwareの内部記録装置の場合
                    currentPath = currentPath.Replace(APIManager.FirmwareInternalRoot, STRING_INTERNAL);
                }
                else
                {
                    // Firmwareの外部記録装置の場合
                    // 親ディレクトリを外部記録装置に置き換える

                    var firstLevel = currentPath.Substring(0, currentPath.IndexOf("\\"));
                    currentPath = currentPath.Replace(firstLevel, STRING_EXTERNAL);
                }
            }

            // Empty pieces from leading, trailing or doubled backslashes are skipped by the check
            // below.
            string[] splittedPaths = currentPath.Split('\\');

            string loadPathRootCandidate = "";

            // 配置のために重要なのは 一つ一つ項目
            foreach (var item in splittedPaths)
            {
                if (string.IsNullOrWhiteSpace(item))
                {
                    continue;
                }

                var subButton = new System.Windows.Controls.Button();

                // ディレクトリ指定時の挙動
                subButton.Click += PathSubButton_Click;

                var textBlock = new TextBlock();

                // 押されたフォルダのパスを、押されたボタンにタグ付けをしておく
                loadPathRootCandidate = System.IO.Path.Combine(loadPathRootCandidate, item);

                // Each segment's Tag holds the path up to and including that segment. Path.Combine
                // leaves a bare drive as C:, so a backslash is added: the tags become C:\, then
                // C:\Users. In Firmware mode the tags begin with INT or EXT instead.
                if (loadPathRootCandidate.Last().Equals(System.IO.Path.VolumeSeparatorChar))
                {
                    loadPathRootCandidate = loadPathRootCandidate + "\\";
                }

                textBlock.Tag = loadPathRootCandidate;

                // 1つ分の最大幅制限
                textBlock.MaxWidth = 150;
                // ディレクトリに収まらなかった場合は後ろの方に...を付ける
                textBlock.TextTrimming = TextTrimming.CharacterEllipsis;
                // パス名の切り出した部分
                textBlock.Text = item;

                // ボタンの中身に登録
                subButton.Content = textBlock;
                // サブボタンを登録
                _pathStackPanel.Children.Add(subButton);

                // 矢印を登録
                var arrow = new System.Windows.Shapes.Path();

                _pathStackPanel.Children.Add(arrow);
            }

            // 末尾の矢印を削除する
            int childrenCount = _pathStackPanel.Children.Count;
            // The loop leaves an arrow after the last segment, and it is removed here.
            if (childrenCount > 0)
            {
                if (_pathStackPanel.Children[childrenCount - 1] is Path)
                {
                    _pathStackPanel.Children.RemoveAt(childrenCount - 1);
                }
            }

            // 描画反映のタイミングの関係上依然で更新する必要がある
            _pathStackPanel.UpdateLayout();

            // These ActualWidth values are valid only after the layout pass just above.
            var borderWidth = _pathBorder.ActualWidth;
            var stackPanelWidthCandidate = _pathStackPanel.ActualWidth;
            // 念の為退避しておく
            Thickness pathStackMargin = _pathStackPanel.Margin;
            childrenCount = _pathStackPanel.Children.Count;

            if (childrenCount > 0)
            {
                // パスの横幅が超えている場合は超えなくなるまで削る
                while (stackPanelWidthCandidate >= borderWidth - pathStackMargin.Left - pathStackMargin.Right)
                {
                    // Each pass removes the first two children, a segment and its arrow, and
                    // subtracts their widths, until the panel is narrower than the border less the
                    // panel's side margins; the deepest folders therefore stay visible.
                    if (childrenCount <= 0) break;

                    // 矢印の分とそのディレクトリ分まとめて削る
                    for (var i = 0; i < 2; i++)
                    {
                        if (childrenCount > 0)
                        {
                            UIElement firstLevel = _pathStackPanel.Children[0];
                            UIElement lastLevel = _pathStackPanel.Children[childrenCount - 1];

                            if (firstLevel is FrameworkElement firstLevelRow && lastLevel is FrameworkElement && childrenCount > 0)
                            {
                                _pathStackPanel.Children.RemoveAt(0);
                                stackPanelWidthCandidate -= firstLevelRow.ActualWidth;

                                // for条件が動かなくならないように念の為
                                childrenCount -= 1;
                            }
                        }
                    }
                }
            }
            _pathStackPanel.UpdateLayout();
        }

        /// <summary>
        /// パスボタン押下時に対象ディレクトリへ移動する
        /// </summary>
        protected virtual void PathSubButton_Click(object sender, RoutedEventArgs e)
        {
            var candidate = sender as Button;
            if(candidate == null)
            {
                return;
            }

            // ラベルはTextblockにされている
            if (candidate.Content is TextBlock body)
            {
                var tagString = body.Text.ToString();

                // 再度Firmware対応
                string pathString = "";

                // The button's text decides the target: INT and EXT go to their roots, and any
                // other segment uses the Tag path built by UpdatePathStackPanel.
                if(tagString == STRING_INTERNAL)
                {
                    // 内部記録装置を押した場合の変換/最上位（HeadUnit）である場合
                    pathString = APIManager.FirmwareInternalRoot;
                }
                else if(tagString == STRING_EXTERNAL)
                {
                    // 外部記録装置を押した場合の変換
                    pathString = _firmwareExtPath;
                }
                else
                {
                    // In Firmware mode a tag that starts with INT or EXT has that label swapped
                    // back for the real root, with case matched exactly, so INT\logs becomes the
                    // internal root followed by \logs.
                    tagString = body.Tag.ToString();
                    // その他のルートフォルダの場合/Firmwareの挙動を対応
                    if (APIManager.DialogEnvironment == EnumManager.StartupMode.Firmware)
                    {
                        // 大文字小文字区別は行われる前提
                        // stringで記録装置が分かる
                        var pathBuilder = new StringBuilder(tagString);

                        //置き換え対象は内部記録装置
                        if (tagString.StartsWith(STRING_INTERNAL))
                        {
                            pathBuilder.Replace(STRING_INTERNAL, APIManager.FirmwareInternalRoot, 0, STRING_INTERNAL.Length);
                        }
                        //置き換え対象は外部記録装置
                        else if (tagString.StartsWith(STRING_EXTERNAL))
                        {
                            pathBuilder.Replace(STRING_EXTERNAL, _firmwareExtPath, 0, _firmwareExtPath.Length);
                        }
                        tagString = pathBuilder.ToString();
                    }
                    pathString = tagString;
                }

                _filerModel.ChangeDirectory(pathString);
                return;
            }

            // A button whose content is a plain string is handled as well. INT and EXT map to
            // their roots, and any other text rebuilds the path from the current folder, segment
            // by segment up to the first segment equal to it, each followed by a backslash. For
            // C:\data\logs and data the result is C:\data\.
            if (candidate.Content is string head)
            {

                string pathString = "";

                if (head == STRING_INTERNAL)
                {
                    // 内部記録装置を押した場合の変換
                    pathString = APIManager.FirmwareInternalRoot;
                }
                else if (head == STRING_EXTERNAL)
                {
                    // 外部記録装置を押した場合の変換
                    pathString = _firmwareExtPath;
                }
                else
                {
                    // 現在のディレクトリ
                    var currentPath = _filerModel.CurrentDir;
                    string[] splittedPaths = currentPath.Split('\\');

                    var pathStringBuilder = new StringBuilder();

                    // ドライブ-ディレクトリを直結していく
                    foreach (var item in splittedPaths)
                    {
                        pathStringBuilder.Append(item);
                        pathStringBuilder.Append("\\");

                        // 一致した瞬間に止める
                        if (item == head)
                        {
                            break;
                        }
                    }

                    pathString = pathStringBuilder.ToString();
                }

                _filerModel.ChangeDirectory(pathString);
            }
        }

        /// <summary>
        /// スクロール時に表示中アイテムを更新する
        /// </summary>
        protected virtual void ScrollViewer_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            // Runs on every ScrollChanged, which fires for layout changes as well as for user
            // scrolling, and first refreshes the preview or thumbnail info for the cursor item.
            UpdateSelectedItemInfo();

            UIElementCollection items = null;


            if (EnumManager.GetViewType(_selectedViewType.Text) == EnumManager.ViewType.VIEW_THUMBNAIL)
            {
                if(_thumbnailPanel != null)
                {
                    items = _thumbnailPanel.Children;
                }
            }
            else
            {
                if (_listPanel != null)
                {
                    items = _listPanel.Children;
                }
            }

            // Without a panel for the current view, the on-screen set is emptied without releasing
            // any preview.
            if (items == null)
            {
                _displayItem.Clear();
                return;
            }

            // Realized rows are the ListBoxItem children of the current panel whose content is a
            // FileItemModel.
            var realizedItems = items.OfType<ListBoxItem>().Select(s => s.Content).OfType<FileItemModel>();

            // Only items in one set but not the other are handled: an item that scrolled out is
            // only in _displayItem, and one that scrolled in is only among the realized rows.
            foreach (var item in realizedItems.Union(_displayItem).Except(realizedItems.Intersect(_displayItem)).ToList())
            {
                // Items that left the screen release their preview.
                if (_displayItem.Contains(item))
                {
                    item.Dispose(); // 表示外になったので破棄してリストから削除しておく
                    _displayItem.Remove(item);
                }
                else
                {
                    // Items that came into view are tracked, and in thumbnail view any file whose
                    // plot still needs building gets its thumbnail now.
                    if (realizedItems.Contains(item))
                    {
                        if (!item.IsDirectory)
                        {
                            if (EnumManager.GetViewType(_selectedViewType.Text) == EnumManager.ViewType.VIEW_THUMBNAIL)
                            {
                                if (item.IsNeedPlotModelInit)
                                {
                                    item.InitThumbnail();
                                }
                            }
                        }
                        _displayItem.Add(item);
                    }
                }
            }

            // FileListSelectedItem is raised again, with the lock flag false meanwhile, so the
            // bound list reads the selection again after its containers changed.
            SetLockChangeFileName(false);
            RaisePropertyChanged("FileListSelectedItem");
            SetLockChangeFileName(true);
        }

        /// <summary>
        /// FileServiceが含んだ各ファイル操作処理の戻り値(result)を判断して表示するMessageBoxを管理する
        /// </summary>
        /// <param name="result">FileServiceからの戻り値</param>
        /// <param name="message">target, resultに応じて処理を行った場合に表示するメッセージ</param>
        protected virtual void NotifyCompleteFileOperation(FileOperationHelper.FileOperationResult result, string message)
        {
            // Ends the busy state, then passes either the error text for a failed result or the
            // caller's message on success to NotifyMessage listeners.
            APIManager.SetBusyState(false);

            if(result != FileOperationHelper.FileOperationResult.Success)
            {
                string errorMessage = FileOperationHelper.GetFileOperationErrorMessage(result);

                NotifyMessage?.Invoke(this, new NotifyMessageEventArgs(errorMessage));
            }
            else
            {
                NotifyMessage?.Invoke(this, new NotifyMessageEventArgs(message));
            }

            //再読込を行い立ち位置がおかしくなったら初期値に戻る
            try
            {
                // The folder is reloaded after every operation; if that throws, the FilerModel
                // returns to the Firmware home folder.
                UpdateFileList();
            }
            catch
            {
                _filerModel.ChangeDirectory(APIManager.FirmwareInternalHome);
            }
        }

        /// <summary>
        /// カレントディレクトリの操作を行う関数
        /// </summary>
        /// <param name="path">設定するディレクトリパス</param>
        public virtual void SetCurrentDirectory(string path)
        {
            _filerModel.ChangeDirectory(path);
        }

        /// <summary>
        /// WindowEventからのDialogの初期化操作を受け取る
        /// </summary>
        public virtual void ShowDialog()
        {
            // Subscribing first means every later folder change rebuilds the rows. HideDialog
            // removes the same handler, so the two calls must pair up or the handler runs twice.
            _filerModel.FileListChanged += FileListChangedEventHandler;

            // With no filter yet the first entry is chosen, which also runs the filter setter's
            // rebuild over whatever rows exist at this point.
            if (SelectedFilter == null)
            {
                SelectedFilter = FilterTypes.FirstOrDefault();
            }

            // Drives are read again on each showing, so a drive plugged in since the last showing
            // is listed.
            UpdateDrives();

            // A failed load sends the FilerModel to the Firmware home folder instead of passing
            // the error on.
            try
            {
                this.UpdateFileList();
            }
            catch
            {
                _filerModel.ChangeDirectory(APIManager.FirmwareInternalHome);
            }

            // UpdateFileList also calls SetDialogActive; this call focuses the list even when the
            // load threw.
            SetDialogActive();
        }

        /// <summary>
        /// WindowEventからのDialogの破棄操作を受け取る
        /// </summary>
        public virtual void HideDialog()
        {
            _filerModel.FileListChanged -= FileListChangedEventHandler;

            // Every item of the folder, and the preview pane, release their plots and images.
            DisposeAllPlotModel();
        }

        private void DisposeAllPlotModel()
        {
            // Preview更新
            foreach (var item in _fileItemModels)
            {
                item.Dispose();
            }

            DisposePreviewSource();
        }

        /// <summary>
        /// Every FilerModel list change reloads the rows with the scroll reset to the top.
        /// </summary>
        protected virtual void FileListChangedEventHandler(object sender, EventArgs e)
        {
            UpdateFileList();
        }

        protected bool GetLockChangeFileName()
        {
            return _isNeedChangeFileName;
        }

        protected void SetLockChangeFileName(bool isLockChangeFileName)
        {
            _isNeedChangeFileName = isLockChangeFileName;
        }

        public void SetFreeSpace()
        {
            // Any failure, including a null drive selection or a drive that has gone away, hides
            // the free-space text instead of throwing.
            try
            {
                string path;

                // In Firmware mode INT and EXT map to the roots of their real paths, and any other
                // entry hides the text; outside it the entry text, such as C:, names the drive.
                if (APIManager.DialogEnvironment == EnumManager.StartupMode.Firmware)
                {
                    if (SelectedDrive.Text == STRING_INTERNAL)
                    {
                        path = System.IO.Path.GetPathRoot(APIManager.FirmwareInternalRoot);
                    }
                    else if (SelectedDrive.Text == STRING_EXTERNAL)
                    {
                        path = System.IO.Path.GetPathRoot(_firmwareExtPath);
                    }
                    else
                    {
                        IsVisibleFreeSpaceText = false;
                        return;
                    }
                }
                else
                {
                    path = SelectedDrive.Text;
                }

                //ドライブ直下を呼ぶ必要がある
                System.IO.DriveInfo info = new System.IO.DriveInfo(path);

                //AvailableFreeSpaceにてユーザが利用できる容量を取得
                FreeSpace = info.AvailableFreeSpace;

                //空き容量の単位を換算する
                FreeSpaceStr = ConvertByteStr(FreeSpace);

                //表示可能化
                IsVisibleFreeSpaceText = true;
            }
            catch
            {
                //取得できない場合は表示しない。
                IsVisibleFreeSpaceText = false;
            }
        }

        /// <summary>
        /// Divides by 1000 at least once, so 500 bytes shows as 0.5 KB. For 1,500,000 the loop goes
        /// to 1500 KB, then 1.5 MB, and stops because the whole-number value 1 is not above 1000,
        /// giving 1.5 MB. PB is the largest unit.
        /// </summary>
        protected string ConvertByteStr(long freeSpace)
        {
            double tempSpace = freeSpace;
            string[] byteStr = { "B", "KB", "MB", "GB", "TB", "PB" };

            int i = 0;
            // The loop tests the whole-number quotient, so 1,000,500,000 stops at 1000 and shows
            // as 1,000.5 MB, with grouping by the current culture's N1 format.
            const long maxByte = 1000;
            do
            {
                freeSpace = freeSpace / 1000;
                tempSpace = tempSpace / 1000;
                i++;

            } while (freeSpace > maxByte && byteStr.Length > i + 1);
            return tempSpace.ToString("N1") + " " + byteStr[i];
        }

        public void SetDialogActive()
        {
            // The list box must be bound; focusing it lets arrow keys reach PreviewKeyDownCommand.
            _fileListBox.Focus();
        }
    }
}
