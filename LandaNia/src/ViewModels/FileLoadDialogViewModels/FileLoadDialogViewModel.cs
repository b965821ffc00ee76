/*
 * Backs the file Load dialog with a dictionary of per-file-type load view models, built by a
 * factory as AddItemType registers each type. The dictionary is static, so every instance of this
 * dialog shares it. Each registered type also becomes a filter entry. Choosing a filter, or
 * showing the dialog, refreshes that type's trace plots and switches CurrentLoadViewModel to it.
 * Callers push trace and program data in and read selections back through the public Get/Set
 * methods, which fall back to defaults when the type was never registered.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using LandaNia.Core.Interfaces.ControlInterfaces;
using LandaNia.Core.Interfaces.DialogInterfaces;
using LandaNia.Models;
using LandaNia.ViewModels.FileLoadDialogViewModels.FileLoadViewModels;
using LandaNia.Views.FileLoadDialogViews;
using Prism.Commands;

namespace LandaNia.ViewModels.FileLoadDialogViewModels
{
    public class FileLoadDialogViewModel : AbstractBaseDialogViewModel, IFileSaveLoadDialogViewModel
    {
        #region Private Constants

        private const int THUMBNAILSTEP = 3;               // 上下移動段数
        private const int THUMBNAILDISPLAY = 6;            // 表示段数
        private const double THUMBNAIL_CHILD_SHORTWIDTH = 189.0;    // Trace/Ch/Program/All Trace
        private const double THUMBNAIL_CHILD_LONGWIDTH = 191.5;     // Log/Txt/Csv

        #endregion

        #region Private Objects


        private static readonly object _lock = new object();
        /// <summary>
        /// Shared across instances and only ever added to here, so a view model created for a type
        /// is reused by every later dialog.
        /// </summary>
        private static Dictionary<EnumManager.FileType, IFileLoadViewModel> _loadViewModelDic = new Dictionary<EnumManager.FileType, IFileLoadViewModel>();

        FileLoadMainWindow _mainWindow;

        private IFileLoadViewModel _currentLoadViewModel;

        #endregion

        #region Public Accessor

        public IFileLoadViewModel CurrentLoadViewModel
        {
            get => _currentLoadViewModel;
            set => this.SetProperty( ref _currentLoadViewModel, value);
        }

        /// <summary>
        /// After the base setter runs, the view is switched to the filter now held in
        /// _selectedFilter, so picking a filter immediately swaps the displayed load view.
        /// </summary>
        public override IDropDownButtonItem SelectedFilter
        {
            get => _selectedFilter;
            set
            {
                base.SelectedFilter = value;
                UpdateFileFilter();
            }
        }

        #endregion

        public override string DialogTitle { get; } = "Load";

        #region Command Property

        public DelegateCommand CloseLoadDialogCommand { get; }

        public DelegateCommand LoadFileCommand { get; }

        #endregion

        #region Constructor

        /// <summary>
        /// Row count and thumbnail layout values are written into base-class members here, before
        /// any filter is chosen.
        /// </summary>
        public FileLoadDialogViewModel(FilerModel filerModel, FileLoadMainWindow mainWindow) : base(filerModel)
        {
            _mainWindow = mainWindow;
            FILE_LISTVIEW_ROWS = 10;

            ThumbnailStep = THUMBNAILSTEP;
            ThumbnailDisplayCount = THUMBNAILDISPLAY;
            ThumbnailChildLongWidth = THUMBNAIL_CHILD_LONGWIDTH;
            ThumbnailChildShortWidth = THUMBNAIL_CHILD_SHORTWIDTH;

            CloseLoadDialogCommand = new DelegateCommand(() =>
            {
                _mainWindow.CloseFileDialog();
            });

            LoadFileCommand = new DelegateCommand(() =>
            {
                LoadTrace();
            });
        }

        #endregion

        #region public Function

        /// <summary>
        /// Values that are not defined in FileType are ignored without error. Calling this twice
        /// for the same type on one instance reuses the cached view model but adds a second filter
        /// entry, because FilterTypes is not checked for duplicates. If FilterTypes is null, the
        /// type is still registered but gets no filter entry.
        /// </summary>
        public void AddItemType(int fileType)
        {
            FileLoadViewModelFactory factory = new FileLoadViewModelFactory();

            if (Enum.IsDefined(typeof(EnumManager.FileType), fileType))
            {
                EnumManager.FileType type = (EnumManager.FileType)Enum.ToObject(typeof(EnumManager.FileType), fileType);

                if (!_loadViewModelDic.ContainsKey(type))
                {
                    _loadViewModelDic.Add(type, factory.CreateFileLoadViewModel(type));
                }

                if (FilterTypes != null)
                {
                    FileTypeDropDownButtonItem item = new FileTypeDropDownButtonItem()
                    {
                        Type = type,
                        SvgIconResource = OSAFileExtensions.GetFileTypeIconResource(type)
                    };
                    FilterTypes.Add(item);
                }
            }
        }

        /// <summary>
        /// Returns -1 when no trace view model is registered under FILE_TRACE, or when the one
        /// registered is not a FileLoadTraceViewModel.
        /// </summary>
        public int GetSelectedTrace()
        {
            int trace = -1;

            if (_loadViewModelDic != null) {

                EnumManager.FileType type = EnumManager.FileType.FILE_TRACE;

                if (_loadViewModelDic.ContainsKey(type))
                {
                    if (_loadViewModelDic[type] is FileLoadTraceViewModel viewModel)
                    {
                        trace = viewModel.SelectedLoadTraceIndex;
                    }
                }
            }

            return trace;
        }

        /// <summary>
        /// Does nothing when the FILE_TRACE view model is missing, so a selection set before
        /// AddItemType registers that type is lost.
        /// </summary>
        public void SetSelectedTrace(int trace)
        {
            if (_loadViewModelDic != null)
            {
                EnumManager.FileType type = EnumManager.FileType.FILE_TRACE;

                if (_loadViewModelDic.ContainsKey(type))
                {
                    if (_loadViewModelDic[type] is FileLoadTraceViewModel viewModel)
                    {
                        viewModel.SelectedLoadTraceIndex = trace;
                    }
                }
            }
        }

        /// <summary>
        /// Returns -1 when no filter is selected or the selection is not a file-type item;
        /// otherwise returns the numeric FileType value.
        /// </summary>
        public int GetLoadType()
        {
            int type = -1;

            if (_selectedFilter != null) {
                if (_selectedFilter is LandaNia.Models.FileTypeDropDownButtonItem item) {
                    type = (int)item.Type;
                }
            }

            return type;
        }

        #endregion

        #region Private Function

        /// <summary>
        /// The load itself is requested from the main window. It is sent only when a plain file,
        /// not a directory, is selected in the list.
        /// </summary>
        private void LoadTrace()
        {
            if (_fileListSelectedItem != null && !_fileListSelectedItem.IsDirectory) {
                _mainWindow.SendLoadTraceMessage();
            }
        }

        /// <summary>
        /// The same data goes to both the single-trace view and the all-traces view, so their lists
        /// stay in step.
        /// </summary>
        public void SetTraceData(int trace, TraceModel traceModel)
        {
            SetTraceData(EnumManager.FileType.FILE_TRACE, trace, traceModel);
            SetTraceData(EnumManager.FileType.FILE_TRACE_ALL, trace, traceModel);
        }

        /// <summary>
        /// dynamic lets one body serve both view model types through their shared LoadTraceInfos
        /// member. A key that is not registered is skipped silently.
        /// </summary>
        private void SetTraceData(EnumManager.FileType key, int trace, TraceModel traceModel)
        {
            // チェック
            if (_loadViewModelDic.ContainsKey(key))
            {
                dynamic viewModel = _loadViewModelDic[key];

                // 現在の選択状態を記憶
                int currentSelectedTrace = -1;
                // An exact type comparison, so only FileLoadTraceViewModel itself, not a derived
                // type, has its selection saved and restored.
                if (viewModel.GetType() == typeof(FileLoadTraceViewModel))
                {
                    currentSelectedTrace = viewModel.SelectedLoadTraceIndex;
                }

                TraceInfo traceInfo = new TraceInfo(trace, traceModel);

                // If LoadTraceInfos is not an ObservableCollection of TraceInfo, including when it
                // is null, nothing is updated.
                if (viewModel.LoadTraceInfos is ObservableCollection<TraceInfo> items)
                {

                    if(items.Any(sti => sti.Trace == trace))
                    {
                        // trueなら、交換
                        int index = items.IndexOf(items.Where(sti => sti.Trace == trace).First());

                        viewModel.LoadTraceInfos[index] = traceInfo;

                        if (viewModel.GetType() == typeof(FileLoadTraceViewModel))
                        {
                            // Replacing an item can move the selection, so the index saved before
                            // the change is written back.
                            if(viewModel.SelectedLoadTraceIndex != currentSelectedTrace)
                            {
                                viewModel.SelectedLoadTraceIndex = currentSelectedTrace;

                            }
                        }
                    }
                    else
                    {
                        // falseなら、新たに追加
                        ObservableCollection<TraceInfo> newTraceInfos = new ObservableCollection<TraceInfo>(items);

                        newTraceInfos.Add(traceInfo);

                        // A new sorted collection is assigned instead of inserting into the old
                        // one. For example, with traces 1 and 3 listed, adding 2 yields a new
                        // collection ordered 1, 2, 3.
                        viewModel.LoadTraceInfos = new ObservableCollection<TraceInfo>(newTraceInfos.OrderBy(sti => sti.Trace));
                    }
                }                        
            }
        }

        /// <summary>
        /// Rebuilds the plot model of every listed trace for the two trace types; any other type is
        /// ignored. The dictionary indexer requires the key to exist, so callers check ContainsKey
        /// first.
        /// </summary>
        private void UpdateLoadTraceInfos(EnumManager.FileType key)
        {
            switch (key)
            {
                case EnumManager.FileType.FILE_TRACE:
                    FileLoadTraceViewModel traceViewModel = _loadViewModelDic[key] as FileLoadTraceViewModel;

                    if(traceViewModel != null)
                    {
                        foreach (TraceInfo ti in traceViewModel.LoadTraceInfos)
                        {
                            ti.UpdatePlotModel();
                        }
                    }

                    break;

                case EnumManager.FileType.FILE_TRACE_ALL:
                    FileLoadAllTraceViewModel allTraceViewModel = _loadViewModelDic[key] as FileLoadAllTraceViewModel;

                    if (allTraceViewModel != null)
                    {
                        foreach (TraceInfo ti in allTraceViewModel.LoadTraceInfos)
                        {
                            ti.UpdatePlotModel();
                        }
                    }

                    break;
            }
        }

        /// <summary>
        /// isLogCsvFile is cleared before the base dialog opens. The filter refresh runs afterward
        /// so that the reopened dialog shows the current type with rebuilt plots.
        /// </summary>
        public override void ShowDialog()
        {
            isLogCsvFile = false;
            base.ShowDialog();
            UpdateFileFilter();
        }

        /// <summary>
        /// Order: plots are refreshed, then the view is switched, then thumbnail widths are applied
        /// for the newly shown view.
        /// </summary>
        private void UpdateFileFilter()
        {
            if (_selectedFilter != null) {

                FileTypeDropDownButtonItem item = _selectedFilter as FileTypeDropDownButtonItem;

                if (item != null && _loadViewModelDic.ContainsKey(item.Type)){
                    UpdateLoadTraceInfos(item.Type);
                }
            }

            UpdateFileLoadView();

            SetThumbnailChildWidth();
        }

        /// <summary>
        /// With no filter, or a type that was never registered, CurrentLoadViewModel keeps its
        /// previous value.
        /// </summary>
        private void UpdateFileLoadView()
        {
            if (_selectedFilter != null) {

                FileTypeDropDownButtonItem item = _selectedFilter as FileTypeDropDownButtonItem;

                if(item != null && _loadViewModelDic.ContainsKey(item.Type)){
                    CurrentLoadViewModel = _loadViewModelDic[item.Type];
                }
            }
        }

        /// <summary>
        /// Returns 0, not -1 as the trace getter does, when no program view model is registered.
        /// </summary>
        public int GetSelectedProgram()
        {
            int no = 0;

            if (_loadViewModelDic != null && _loadViewModelDic.ContainsKey(EnumManager.FileType.FILE_PROGRAM))
            {
                FileLoadProgramViewModel viewModel = _loadViewModelDic[EnumManager.FileType.FILE_PROGRAM] as FileLoadProgramViewModel;
                if (viewModel!= null) {
                    no = viewModel.SelectedLoadProgramIndex;
                }
            }

            return no;
        }

        public void SetSelectedProgram(int no)
        {
            if (_loadViewModelDic != null && _loadViewModelDic.ContainsKey(EnumManager.FileType.FILE_PROGRAM))
            {
                FileLoadProgramViewModel viewModel = _loadViewModelDic[EnumManager.FileType.FILE_PROGRAM] as FileLoadProgramViewModel;
                if (viewModel != null) {
                    viewModel.SelectedLoadProgramIndex = no;
                }
            }
        }

        /// <summary>
        /// Forwards to the program view model unchanged; the call is dropped when FILE_PROGRAM was
        /// never registered.
        /// </summary>
        public void SetProgramData(int no, int active, string label)
        {
            if (_loadViewModelDic != null && _loadViewModelDic.ContainsKey(EnumManager.FileType.FILE_PROGRAM))
            {
                FileLoadProgramViewModel viewModel = _loadViewModelDic[EnumManager.FileType.FILE_PROGRAM] as FileLoadProgramViewModel;

                if (viewModel != null)
                {
                    viewModel.SetProgramData(no, active, label);
                }
            }
        }

        #endregion
    }
}
