/*
 * Runs the save side of a file dialog. Each file type gets two view models, one for the content
 * panel and one for the setup panel, created once on registration and held in static dictionaries
 * that every instance of the dialog shares. Choosing a type in the filter drop-down makes that
 * type's pair current and regenerates a suggested file name. The suggestion uses either a
 * timestamp or the lowest free four-digit number among the listed files. The host reads and writes
 * each type's settings through the integer-based Get/Set pairs. A save validates the name, asks
 * before overwriting, tells the window to save, then raises ExeSave.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.IO;
using System.Linq;
using System.Reflection.Emit;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Control;
using Control.Controls;
using LandaNia.Core.Controls;
using LandaNia.Core.Helpers;
using LandaNia.Core.Interfaces.ControlInterfaces;
using LandaNia.Core.Interfaces.DialogInterfaces;
using LandaNia.Core.ViewModels;
using LandaNia.Models;
using LandaNia.ViewModels.FileSaveDialogViewModels.FileSaveSetupViewModels;
using LandaNia.ViewModels.FileSaveDialogViewModels.FileSaveViewModels;
using LandaNia.Views.FileSaveDialogViews;
using Prism.Commands;

namespace LandaNia.ViewModels.FileSaveDialogViewModels
{
    /// <summary>Defines the <see cref="FileSaveDialogViewModel" />.</summary>
    public class FileSaveDialogViewModel : AbstractBaseDialogViewModel,
                                           IFileSaveLoadDialogViewModel, IDataErrorInfo
    {
        /// <summary>Defines the _lock.</summary>
        private static readonly object _lock = new object();

        /// <summary>Defines the <see cref="THUMBNAILSTEP" />.</summary>
        private const int THUMBNAILSTEP = 3;
        /// <summary>Defines the <see cref="THUMBNAILDISPLAY" />.</summary>
        private const int THUMBNAILDISPLAY = 6;
        /// <summary>Defines the <see cref="THUMBNAIL_CHILD_SHORTWIDTH" />.</summary>
        private const double THUMBNAIL_CHILD_SHORTWIDTH = 189;
        /// <summary>Defines the <see cref="THUMBNAIL_CHILD_LONGWIDTH" />.</summary>
        private const double THUMBNAIL_CHILD_LONGWIDTH = 191.5;
        /// <summary>Defines the <see cref="AUTONAME_DATE" />.</summary>
        private const string AUTONAME_DATE = "yyyyMMdd_HHmmss";
        /// <summary>Defines the <see cref="AUTONAME_NUMBER" />.</summary>
        private const string AUTONAME_NUMBER = "D4";

        /// <summary>Defines the _currentSaveViewModel.</summary>
        private IFileSaveViewModel _currentSaveViewModel;
        /// <summary>Defines the _currentSaveSetupViewModel.</summary>
        private IFileSaveSetupViewModel _currentSaveSetupViewModel;
        /// <summary>Defines the _saveViewModelDic.</summary>
        private static Dictionary<EnumManager.FileType, IFileSaveViewModel> _saveViewModelDic = new Dictionary<EnumManager.FileType, IFileSaveViewModel>();
        /// <summary>Defines the _saveSetupViewModelDic.</summary>
        private static Dictionary<EnumManager.FileType, IFileSaveSetupViewModel> _saveSetupViewModelDic = new Dictionary<EnumManager.FileType, IFileSaveSetupViewModel>();
        /// <summary>Defines the _autoNames.</summary>
        private List<string> _autoNames;
        /// <summary>Defines the _currentExtension.</summary>
        private string _currentExtension;
        /// <summary>Defines the _selectedAutoName.</summary>
        private string _selectedAutoName;
        /// <summary>Defines the _isFileNameFocused.</summary>
        private bool _isFileNameFocused;
        /// <summary>Defines the _fileSaveMainWindow.</summary>
        private FileSaveMainWindow _fileSaveMainWindow;

        /// <summary>Gets or sets the CurrentSaveViewModel.</summary>
        public IFileSaveViewModel CurrentSaveViewModel
        {
            get => _currentSaveViewModel;
            set => SetProperty(ref _currentSaveViewModel, value);
        }

        /// <summary>Gets or sets the CurrentSaveSetupViewModel.</summary>
        public IFileSaveSetupViewModel CurrentSaveSetupViewModel
        {
            get => _currentSaveSetupViewModel;
            set => SetProperty(ref _currentSaveSetupViewModel, value);
        }

        /// <summary>Gets or sets the AutoNames.</summary>
        public List<string> AutoNames
        {
            get => _autoNames;
            set => SetProperty(ref _autoNames, value);
        }

        /// <summary>Gets or sets the CurrentExtension.</summary>
        public string CurrentExtension
        {
            get => _currentExtension;
            set => SetProperty(ref _currentExtension, value);
        }

        /// <summary>Gets or sets the SelectedAutoName.</summary>
        public string SelectedAutoName
        {
            get => _selectedAutoName;
            set
            {
                // The value is stored before SetAutoFileName runs, so the regeneration reads the
                // new mode from _selectedAutoName. Every assignment, including the one from
                // SetAutoName, replaces FileName with a fresh suggestion.
                SetProperty(ref _selectedAutoName, value);
                SetAutoFileName();
            }
        }

        /// <summary>Gets or sets the SelectedFilter.</summary>
        public override IDropDownButtonItem SelectedFilter
        {
            get => _selectedFilter;
            set
            {
                // The base setter stores the item first, because UpdateFileFilter reads
                // _selectedFilter to pick the current save and setup view models and to rebuild
                // the suggested name for the newly chosen type.
                base.SelectedFilter = value;
                UpdateFileFilter();
            }
        }

        /// <summary>Gets the NewFolderCommand.</summary>
        public DelegateCommand NewFolderCommand { get; }
        /// <summary>Gets the RenameCommand.</summary>
        public DelegateCommand RenameCommand { get; }
        /// <summary>Gets the DeleteCommand.</summary>
        public DelegateCommand DeleteCommand { get; }
        /// <summary>Gets the CloseSaveDialogCommand.</summary>
        public DelegateCommand CloseSaveDialogCommand { get; }
        /// <summary>Gets the SetAutoFileExtensionCommand.</summary>
        public DelegateCommand SetAutoFileExtensionCommand { get; }
        /// <summary>Gets the SaveFileCommand.</summary>
        public DelegateCommand SaveFileCommand { get; }
        /// <summary>Gets the GotFocusFileNameTextCommand.</summary>
        public DelegateCommand GotFocusFileNameTextCommand { get; }
        /// <summary>Gets the LostFocusFileNameTextCommand.</summary>
        public DelegateCommand LostFocusFileNameTextCommand { get; }
        /// <summary>Gets the DialogTitle.</summary>
        public override string DialogTitle { get; } = "Save";

        /// <summary>Gets the Error.</summary>
        public string Error => null;
        /// <summary>Gets or sets a value indicating whether IsErrorValue.</summary>
        public bool IsErrorValue { get; set; }
        /// <summary>The this[].</summary>
        /// <param name="columnName">The columnName<see cref="string"/>.</param>
        /// <returns>The <see cref="string"/>.</returns>
        public string this[string columnName]
        {
            get
            {
                // IDataErrorInfo validation for the binding layer: only the "FileName" column is
                // checked, and every other column name yields null, meaning no error.
                string result = null;
                if (columnName == "FileName")
                {
                    //Check invalid file name.
                    char[] invalidFilenameChars = Path.GetInvalidFileNameChars();
                    // An empty or blank name is reported before invalid characters are checked.
                    if (String.IsNullOrWhiteSpace(FileName))
                    {
                        // A null, empty or whitespace-only name wins over the character check, so
                        // a blank name always reports "Empty name." rather than "Invalid name.".
                        result = "Empty name.";
                        IsErrorValue = true;
                        RaisePropertyChanged("IsErrorValue");
                    }
                    else if (FileName.IndexOfAny(invalidFilenameChars) >= 0)
                    {
                        // Path.GetInvalidFileNameChars covers path separators too, so a name such
                        // as "a/b" is rejected here rather than treated as a subfolder.
                        result = "Invalid name.";
                        IsErrorValue = true;
                        RaisePropertyChanged("IsErrorValue");
                    }
                    else
                    {
                        // IsErrorValue is rewritten and announced on every query, including the
                        // valid case, so anything bound to it follows the most recent check rather
                        // than the first failure.
                        IsErrorValue = false;
                        RaisePropertyChanged("IsErrorValue");
                    }
                }
                return result;
            }
        }

        /// <summary>The SetGraphicsData.</summary>
        /// <param name="colorMode">The colorMode<see cref="EnumManager.ColorMode"/>.</param>
        /// <param name="graphics">The graphics<see cref="System.Drawing.Bitmap"/>.</param>
        public void SetGraphicsData(EnumManager.ColorMode colorMode, System.Drawing.Bitmap graphics)
        {
            // The same bitmap and color mode are pushed to both graphics save view models when
            // they are registered. The enum goes in as its integer value, and a type that was
            // never registered is silently skipped.
            if (_saveViewModelDic.ContainsKey(EnumManager.FileType.FILE_GRAPHICS))
            {
                (_saveViewModelDic[EnumManager.FileType.FILE_GRAPHICS] as FileSaveGraphicsViewModel)?.SetGraphics((int)colorMode, graphics);
            }
            if (_saveViewModelDic.ContainsKey(EnumManager.FileType.FILE_GRAPHICS_STANDARD))
            {
                (_saveViewModelDic[EnumManager.FileType.FILE_GRAPHICS_STANDARD] as FileSaveGraphicsStandardViewModel)?.SetGraphics((int)colorMode, graphics);
            }
        }

        /// <summary>The AddItemType.</summary>
        /// <param name="fileType">The fileType<see cref="int"/>.</param>
        public void AddItemType(int fileType)
        {
            // A new factory is made on each call, but it is only used when a type is missing from
            // the static dictionaries, so view models are created at most once per file type for
            // the whole process.
            FileSaveViewModelFactory saveViewModelFactory = new FileSaveViewModelFactory();
            // An integer that is not a defined FileType is ignored entirely: nothing is registered
            // and no filter item is added.
            if (Enum.IsDefined(typeof(EnumManager.FileType), fileType))
            {
                EnumManager.FileType ft = (EnumManager.FileType)Enum.ToObject(typeof(EnumManager.FileType), fileType);
                //Register Save ViewModel
                if (!_saveViewModelDic.ContainsKey(ft))
                {
                    _saveViewModelDic.Add(ft, saveViewModelFactory.CreateFileSaveViewModel(ft));
                }
                //Register Save Setup ViewModel
                if (!_saveSetupViewModelDic.ContainsKey(ft))
                {
                    // Both dictionaries get the same key here, which is what lets
                    // UpdateFileSaveSetupView test membership in _saveViewModelDic and then index
                    // _saveSetupViewModelDic.
                    _saveSetupViewModelDic.Add(ft, saveViewModelFactory.CreateFileSaveSetupViewModel(ft));
                }
                //Register IDropDownButtonItem
                if (FilterTypes != null)
                {
                    // Unlike the dictionaries, a drop-down item is added on every call, so
                    // registering the same type twice on one instance lists it twice while both
                    // entries share one pair of view models.
                    FileTypeDropDownButtonItem item = new FileTypeDropDownButtonItem
                    {
                        Type = ft,
                        SvgIconResource = OSAFileExtensions.GetFileTypeIconResource(ft)
                    };
                    FilterTypes.Add(item);
                }
            }
        }

        /// <summary>The GetSelectedTrace.</summary>
        /// <returns>The <see cref="int"/>.</returns>
        public int GetSelectedTrace()
        {
            // -1 is returned when no trace save view model is registered, so callers can tell "no
            // trace type" from trace index 0.
            int selectedTrace = -1;
            if (_saveViewModelDic != null)
            {
                if (_saveViewModelDic.ContainsKey(EnumManager.FileType.FILE_TRACE))
                {
                    // The pattern match guards against the factory having produced some other
                    // implementation for this key; in that case the -1 default is kept.
                    if (_saveViewModelDic[EnumManager.FileType.FILE_TRACE] is FileSaveTraceViewModel traceViewModel)
                    {
                        selectedTrace = traceViewModel.SelectedSaveTraceIndex;
                    }
                }
            }
            return selectedTrace;
        }

        /// <summary>The SetSelectedTrace.</summary>
        /// <param name="trace">The trace<see cref="int"/>.</param>
        public void SetSelectedTrace(int trace)
        {
            if (_saveViewModelDic != null)
            {
                if (_saveViewModelDic.ContainsKey(EnumManager.FileType.FILE_TRACE))
                {
                    if (_saveViewModelDic[EnumManager.FileType.FILE_TRACE] is FileSaveTraceViewModel traceViewModel)
                    {
                        traceViewModel.SelectedSaveTraceIndex = trace;
                    }
                }
            }
        }

        /// <summary>The GetDataFileType.</summary>
        /// <returns>The <see cref="int"/>.</returns>
        public int GetDataFileType()
        {
            // 0 is returned both when the data setup view model is missing and when its
            // DataFileType casts to 0, so the result alone cannot tell those cases apart.
            int dataFileType = 0;
            if (_saveSetupViewModelDic != null)
            {
                if (_saveSetupViewModelDic.ContainsKey(EnumManager.FileType.FILE_DATA))
                {
                    if (_saveSetupViewModelDic[EnumManager.FileType.FILE_DATA] is FileSaveDataSetupViewModel dataViewModel)
                    {
                        dataFileType = (int)dataViewModel.DataFileType;
                    }
                }
            }
            return dataFileType;
        }

        /// <summary>The SetDataFileType.</summary>
        /// <param name="dataFileType">The dataFileType<see cref="int"/>.</param>
        public void SetDataFileType(int dataFileType)
        {
            if (_saveSetupViewModelDic != null)
            {
                if (_saveSetupViewModelDic.ContainsKey(EnumManager.FileType.FILE_DATA))
                {
                    if (_saveSetupViewModelDic[EnumManager.FileType.FILE_DATA] is FileSaveDataSetupViewModel dataViewModel)
                    {
                        // Integers outside the DataFileType enum leave the current setting
                        // untouched instead of storing an unnamed enum value.
                        if (Enum.IsDefined(typeof(EnumManager.DataFileType), dataFileType))
                        {
                            var type = (EnumManager.DataFileType)Enum.ToObject(typeof(EnumManager.DataFileType), dataFileType);
                            dataViewModel.DataFileType = type;
                        }
                    }
                }
            }
        }

        /// <summary>The GetDataFileItem.</summary>
        /// <param name="dataFileItem">The dataFileItem<see cref="int"/>.</param>
        /// <returns>The <see cref="bool"/>.</returns>
        public bool GetDataFileItem(int dataFileItem)
        {
            bool result = false;
            if (_saveViewModelDic != null)
            {
                if (_saveViewModelDic.ContainsKey(EnumManager.FileType.FILE_DATA))
                {
                    if (_saveViewModelDic[EnumManager.FileType.FILE_DATA] is FileSaveDataViewModel dataViewModel)
                    {
                        if (dataViewModel.DataSaves != null)
                        {
                            // Only the upper bound is checked: an index at or beyond Count returns
                            // false, while a negative index passes this test and reaches the
                            // indexer.
                            if (dataViewModel.DataSaves.Count > dataFileItem)
                            {
                                result = dataViewModel.DataSaves[dataFileItem];
                            }
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>The SetDataFileItem.</summary>
        /// <param name="dataFileItem">The dataFileItem<see cref="int"/>.</param>
        /// <param name="isSaveObject">The isSaveObject<see cref="bool"/>.</param>
        public void SetDataFileItem(int dataFileItem, bool isSaveObject)
        {
            if (_saveViewModelDic != null)
            {
                if (_saveViewModelDic.ContainsKey(EnumManager.FileType.FILE_DATA))
                {
                    if (_saveViewModelDic[EnumManager.FileType.FILE_DATA] is FileSaveDataViewModel dataViewModel)
                    {
                        // Out-of-range indexes at or above Count are dropped silently, so the host
                        // cannot grow the list through this method.
                        if (dataViewModel.DataSaves != null && dataViewModel.DataSaves.Count > dataFileItem)
                        {
                            dataViewModel.DataSaves[dataFileItem] = isSaveObject;
                        }
                    }
                }
            }
        }

        /// <summary>The GetDataFileWriteMode.</summary>
        /// <returns>The <see cref="EnumManager.DataFileWriteMode"/>.</returns>
        public EnumManager.DataFileWriteMode GetDataFileWriteMode()
        {
            if (_saveSetupViewModelDic != null)
            {
                if (_saveSetupViewModelDic.ContainsKey(EnumManager.FileType.FILE_DATA))
                {
                    if (_saveSetupViewModelDic[EnumManager.FileType.FILE_DATA] is FileSaveDataSetupViewModel dataViewModel)
                    {
                        // IsAdd true maps to FILE_ADD_WRITE and false to FILE_OVER_WRITE;
                        // FILE_WRITEMODE_OTHER appears only when no data setup view model is
                        // registered. The overwrite question in SaveTrace uses this value.
                        return dataViewModel.IsAdd ? EnumManager.DataFileWriteMode.FILE_ADD_WRITE : EnumManager.DataFileWriteMode.FILE_OVER_WRITE;
                    }
                }
            }
            return EnumManager.DataFileWriteMode.FILE_WRITEMODE_OTHER;
        }

        //0: Overwrite 1: Add
        /// <summary>The SetDataFileWriteMode.</summary>
        /// <param name="dataFileWriteMode">The dataFileWriteMode<see cref="int"/>.</param>
        public void SetDataFileWriteMode(int dataFileWriteMode)
        {
            if (_saveSetupViewModelDic != null)
            {
                const EnumManager.FileType type = EnumManager.FileType.FILE_DATA;
                if (_saveSetupViewModelDic.ContainsKey(type))
                {
                    if (_saveSetupViewModelDic[type] is FileSaveDataSetupViewModel dataViewModel)
                    {
                        // Only the exact FILE_ADD_WRITE value turns append mode on; any other
                        // integer, FILE_WRITEMODE_OTHER included, selects overwrite.
                        dataViewModel.IsAdd = dataFileWriteMode == (int)EnumManager.DataFileWriteMode.FILE_ADD_WRITE;
                    }
                }
            }
        }

        /// <summary>The GetGraphicMode.</summary>
        /// <returns>The <see cref="int"/>.</returns>
        public int GetGraphicMode()
        {
            // -1 marks "graphics type not registered"; otherwise the value comes from the graphics
            // view model's own GetColorMode.
            int graphicMode = -1;
            if (_saveViewModelDic != null)
            {
                const EnumManager.FileType type = EnumManager.FileType.FILE_GRAPHICS;
                if (_saveViewModelDic.ContainsKey(type))
                {
                    if (_saveViewModelDic[type] is FileSaveGraphicsViewModel graphicsViewModel)
                    {
                        graphicMode = graphicsViewModel.GetColorMode();
                    }
                }
            }
            return graphicMode;
        }

        /// <summary>The SetGraphicMode.</summary>
        /// <param name="graphicMode">The graphicMode<see cref="int"/>.</param>
        public void SetGraphicMode(int graphicMode)
        {
            if (_saveViewModelDic != null)
            {
                const EnumManager.FileType type = EnumManager.FileType.FILE_GRAPHICS;
                if (_saveViewModelDic.ContainsKey(type))
                {
                    if (_saveViewModelDic[type] is FileSaveGraphicsViewModel graphicsViewModel)
                    {
                        // The integer is handed through unchecked, so range handling rests with
                        // SetColorMode.
                        graphicsViewModel.SetColorMode(graphicMode);
                    }
                }
            }
        }

        /// <summary>The GetAllTraceFormat.</summary>
        /// <returns>The <see cref="int"/>.</returns>
        public int GetAllTraceFormat()
        {
            int allTraceFormat = -1;
            if (_saveSetupViewModelDic != null)
            {
                const EnumManager.FileType type = EnumManager.FileType.FILE_TRACE_ALL;
                if (_saveSetupViewModelDic.ContainsKey(type))
                {
                    if (_saveSetupViewModelDic[type] is FileSaveAllTraceSetupViewModel allTraceViewModel)
                    {
                        // Format codes are 0 for binary and 1 for ASCII, with -1 when the
                        // all-trace setup view model is absent.
                        allTraceFormat = allTraceViewModel.IsBinary ? 0 : 1;//0:BINARY 1:ASCII
                    }
                }
            }
            return allTraceFormat;
        }

        /// <summary>The SetAllTraceFormat.</summary>
        /// <param name="traceFormat">The traceFormat<see cref="int"/>.</param>
        public void SetAllTraceFormat(int traceFormat)
        {
            if (_saveSetupViewModelDic != null)
            {
                const EnumManager.FileType type = EnumManager.FileType.FILE_TRACE_ALL;
                if (_saveSetupViewModelDic.ContainsKey(type))
                {
                    if (_saveSetupViewModelDic[type] is FileSaveAllTraceSetupViewModel allTraceViewModel)
                    {
                        // Only 0 selects binary; 1 and every other integer, including -1, select
                        // ASCII.
                        allTraceViewModel.IsBinary = traceFormat == 0;//0:BINARY 1:ASCII
                    }
                }
            }
        }

        /// <summary>The GetTraceFormat.</summary>
        /// <returns>The <see cref="int"/>.</returns>
        public int GetTraceFormat()
        {
            int allTraceFormat = -1;
            if (_saveSetupViewModelDic != null)
            {
                const EnumManager.FileType type = EnumManager.FileType.FILE_TRACE;
                if (_saveSetupViewModelDic.ContainsKey(type))
                {
                    if (_saveSetupViewModelDic[type] is FileSaveTraceSetupViewModel allTraceViewModel)
                    {
                        // Same 0 binary, 1 ASCII, -1 absent encoding as GetAllTraceFormat, but
                        // read from the single-trace setup view model.
                        allTraceFormat = allTraceViewModel.IsBinary ? 0 : 1;//0:BINARY 1:ASCII
                    }
                }
            }
            return allTraceFormat;
        }

        /// <summary>The SetTraceFormat.</summary>
        /// <param name="traceFormat">The traceFormat<see cref="int"/>.</param>
        public void SetTraceFormat(int traceFormat)
        {
            if (_saveSetupViewModelDic != null)
            {
                const EnumManager.FileType type = EnumManager.FileType.FILE_TRACE;
                if (_saveSetupViewModelDic.ContainsKey(type))
                {
                    if (_saveSetupViewModelDic[type] is FileSaveTraceSetupViewModel allTraceViewModel)
                    {
                        // As with SetAllTraceFormat, any value other than 0 turns binary off.
                        allTraceViewModel.IsBinary = traceFormat == 0;//0:BINARY 1:ASCII
                    }
                }
            }
        }

        /// <summary>The GetGraphicFormat.</summary>
        /// <returns>The <see cref="int"/>.</returns>
        public int GetGraphicFormat()
        {
            int graphicFormat = -1;
            if (_saveSetupViewModelDic != null)
            {
                const EnumManager.FileType type = EnumManager.FileType.FILE_GRAPHICS;
                if (_saveSetupViewModelDic.ContainsKey(type))
                {
                    if (_saveSetupViewModelDic[type] is FileSaveGraphicsSetupViewModel graphicsViewModel)
                    {
                        // -1 marks an unregistered graphics type; otherwise the code is whatever
                        // the graphics setup view model reports.
                        graphicFormat = graphicsViewModel.GetGraphicFormat();
                    }
                }
            }
            return graphicFormat;
        }

        /// <summary>The SetGraphicFormat.</summary>
        /// <param name="graphicFormat">The graphicFormat<see cref="int"/>.</param>
        public void SetGraphicFormat(int graphicFormat)
        {
            if (_saveSetupViewModelDic != null)
            {
                const EnumManager.FileType type = EnumManager.FileType.FILE_GRAPHICS;
                if (_saveSetupViewModelDic.ContainsKey(type))
                {
                    if (_saveSetupViewModelDic[type] is FileSaveGraphicsSetupViewModel graphicsViewModel)
                    {
                        graphicsViewModel.SetGraphicFormat(graphicFormat);
                    }
                }
            }
        }

        /// <summary>The GetAutoName.</summary>
        /// <returns>The <see cref="int"/>.</returns>
        public int GetAutoName()
        {
            // Converts the stored display string back to its AutoName enum and returns that as an
            // integer, so it mirrors SetAutoName.
            return (int)EnumManager.GetAutoName(_selectedAutoName);
        }
        //0:File Number, 1:Date
        /// <summary>The SetAutoName.</summary>
        /// <param name="autoName">The autoName<see cref="int"/>.</param>
        public void SetAutoName(int autoName)
        {
            // Undefined integers are ignored, which leaves both the selection and the current
            // FileName as they were.
            if (Enum.IsDefined(typeof(EnumManager.AutoName), autoName))
            {
                EnumManager.AutoName type = (EnumManager.AutoName)Enum.ToObject(typeof(EnumManager.AutoName), autoName);
                // Assigning through the property rather than the field runs the setter, so the
                // suggested FileName is rebuilt in the newly chosen mode straight away.
                SelectedAutoName = EnumManager.GetAutoNameString(type);
            }
        }

        /// <summary>The GetSaveType.</summary>
        /// <returns>The <see cref="int"/>.</returns>
        public int GetSaveType()
        {
            int saveType = -1;
            // -1 is returned when nothing is selected or the selected item is not a
            // FileTypeDropDownButtonItem; otherwise it is the FileType as an integer.
            if (_selectedFilter != null)
            {
                if (_selectedFilter is FileTypeDropDownButtonItem item)
                {
                    saveType = (int)item.Type;
                }
            }
            return saveType;
        }

        /// <summary>The GetFileName.</summary>
        /// <param name="bufferSize">The bufferSize<see cref="int"/>.</param>
        /// <returns>The <see cref="string"/>.</returns>
        public override string GetFileName(int bufferSize)
        {
            string result = null;
            // The array always has bufferSize slots, so the returned string always has length
            // bufferSize: shorter names are padded with '\0' and longer ones are cut. For example
            // "ab.x" with bufferSize 6 gives "ab.x\0\0", with bufferSize 2 gives "ab", and with
            // bufferSize 0 gives "".
            char[] newFilename = new char[bufferSize];
            string saveName = GetFileName();
            if (saveName != null)
            {
                // File Save Name Length
                int length = saveName.Length;
                // max is the smaller of the two lengths, so the copy loop never reads past the
                // name or writes past the buffer.
                int max = bufferSize > length ? length : bufferSize;
                for (int i = 0; i < max; i++)
                {
                    newFilename[i] = saveName[i];
                }
                // A null name from GetFileName() skips this, so null is returned rather than a
                // string of padding characters.
                result = new string(newFilename);
            }
            return result;
        }

        /// <summary>The GetFileName.</summary>
        /// <returns>The <see cref="string"/>.</returns>
        public override string GetFileName()
        {
            string result = null;
            // A null FileName yields null; an empty one still gets the extension appended, so ""
            // becomes just the extension.
            if (FileName != null)
            {
                result = FileName;
                // This dereference needs a current setup view model; one exists once a registered
                // type has been selected, because UpdateFileFilter assigns it.
                string extension = _currentSaveSetupViewModel.GetSaveFileExtension();
                // The extension is added only when the name does not already end with it, so
                // "P0001" with ".csv" becomes "P0001.csv" while "P0001.csv" stays as it is. The
                // comparison is case-sensitive.
                if (!FileName.EndsWith(extension))
                {
                    result = result + extension;
                }
            }
            return result;
        }

        /// <summary>The SaveTrace.</summary>
        private void SaveTrace()
        {
            // The name is checked as the host is handed it, with the current type's extension,
            // because that is the name written to disk.
            string checkFileName = GetFileName();
            // On an invalid name the error box is shown and the method returns, so neither the
            // overwrite check nor the save runs.
            if (!FileOperationHelper.CheckInvalidFileName(checkFileName))
            {
                MessageDialog message = new MessageDialog
                {
                    DialogType = Control.EnumManager.MessageDialogType.Error,
                    MessageDialogButtons = Control.EnumManager.MessageDialogButtons.OK
                };
                message.SetTitle("Error");
                message.SetMainText("The file name contains characters that cannot be used.");
                DialogHelper.ShowDialog(message, _fileSaveMainWindow, null);
                return;
            }
            // The existence test uses the full name including extension in the current folder.
            // Only an existing item leads to the overwrite question; otherwise the save starts at
            // once.
            if (FileOperationHelper.CheckFileItemExist(_filerModel.CurrentDir, checkFileName, false))
            {
                MessageDialog message = new MessageDialog
                {
                    DialogType = Control.EnumManager.MessageDialogType.Question,
                };
                message.SetTitle("Question");
                // The question text depends on the file type and the data write mode, so data
                // files in append mode can be worded differently from a plain overwrite.
                message.SetMainText(StringModel.GetInstance().
                    GetFileSaveOverWriteMessage(GetFileType(), GetDataFileWriteMode()));
                // The save runs inside the dialog's completion callback and only when the user
                // confirmed; declining leaves everything unchanged.
                DialogHelper.ShowDialog(message, _fileSaveMainWindow, (s, e) => {
                    if (message.Result)
                    {
                        ExecuteSave();
                    }
                });
            }
            else
            {
                ExecuteSave();
            }
        }

        /// <summary>Defines the ExeSave.</summary>
        internal event EventHandler<EventArgs> ExeSave;
        //Execute Save
        /// <summary>The ExecuteSave.</summary>
        private void ExecuteSave()
        {
            // Without a filer model or a non-blank current directory the save is abandoned
            // quietly, with no message and no ExeSave.
            if (_filerModel == null)
            {
                return;
            }
            if (string.IsNullOrWhiteSpace(_filerModel.CurrentDir))
            {
                return;
            }
            // The window is told to save first, then ExeSave subscribers are notified. The name is
            // regenerated last, so the next suggestion reflects the file just written once the
            // list refreshes, or a new timestamp.
            _fileSaveMainWindow.SendSaveTraceMessage();
            ExeSave?.Invoke(this, EventArgs.Empty);
            SetAutoFileName();
        }

        /// <summary>The UpdateFileSaveView.</summary>
        private void UpdateFileSaveView()
        {
            if (_selectedFilter != null)
            {
                if (_selectedFilter is FileTypeDropDownButtonItem item)
                {
                    if (_saveViewModelDic.ContainsKey(item.Type))
                    {
                        // Types whose view model was never registered leave CurrentSaveViewModel
                        // as it was, so the panel keeps showing the previous type.
                        CurrentSaveViewModel = _saveViewModelDic[item.Type];
                    }
                }
            }
        }

        /// <summary>The UpdateFileSaveSetupView.</summary>
        private void UpdateFileSaveSetupView()
        {
            if (_selectedFilter != null)
            {
                if (_selectedFilter is FileTypeDropDownButtonItem item)
                {
                    // Membership is tested on the save dictionary but the setup dictionary is
                    // read. AddItemType fills both under the same key, so the lookup finds an
                    // entry.
                    if (_saveViewModelDic.ContainsKey(item.Type))
                    {
                        CurrentSaveSetupViewModel = _saveSetupViewModelDic[item.Type];
                    }
                }

            }
        }

        /// <summary>The SetAutoFileName.</summary>
        internal void SetAutoFileName()
        {
            // With no current setup view model there is no prefix or extension, so FileName is
            // left as it is. This is the case until a registered type is selected.
            if (CurrentSaveSetupViewModel == null) {
                return;
            }

            string extension = CurrentSaveSetupViewModel.GetSaveFileExtension();

            // A null or empty extension also aborts before CurrentExtension or FileName is
            // touched, so the previous suggestion stays visible.
            if (extension == null)
            {
                return;
            }
            if (extension.Length < 1)
            {
                return;
            }

            CurrentExtension = extension;

            string first = CurrentSaveSetupViewModel.GetSaveFileFirstString();
            // The mode comes from the stored string; anything other than the date mode falls
            // through to numbering.
            EnumManager.AutoName nameType = EnumManager.GetAutoName(_selectedAutoName);

            if (nameType == EnumManager.AutoName.AUTO_FILENAME_DATE)
            {
                // Date mode joins the type's prefix with the current local time in AUTONAME_DATE
                // form (year, month, day, underscore, then 24-hour hour, minute, second). It does
                // not check for collisions, so two saves within one second get the same
                // suggestion.
                FileName = first + DateTime.Now.ToString(AUTONAME_DATE);
                return;
            }
            EnumManager.FileType type = GetFileType();
            const int size = 4;
            // The selector keeps list entries whose names look like prefix plus four digits plus
            // an extension and, for the known types, are flagged as that type's file, so other
            // types' files never block a number.
            Func<FileItemModel, bool> selector = GetFileExtensionSelector(type, first, size);
            var selectedItems = FileListDisplayItems.Where((w) => selector(w)).OSAFileSort(EnumManager.SortType.SORT_NAME_ASCENDING);
            int maxCount = 10000;
            // The loop tries 0000 to 9999 and takes the first number with no matching file. With
            // "P0000.x" and "P0001.x" listed, for example, FileName becomes "P0002". If all 10000
            // are taken, FileName is left unchanged.
            for (int i = 0; i < maxCount; i++)
            {
                string fileName = first + i.ToString(AUTONAME_NUMBER);
                // The comparison strips only the extension, so "P0003.a" and "P0003.b" both block
                // 0003 whatever their extensions are.
                if (!selectedItems.Any((item) => Path.GetFileNameWithoutExtension(item.FileName) == fileName))
                {
                    FileName = fileName;
                    return;
                }
            }
        }

        /// <summary>The GetFileExtensionSelector.</summary>
        /// <param name="type">The type<see cref="EnumManager.FileType"/>.</param>
        /// <param name="first">The first<see cref="string"/>.</param>
        /// <param name="size">The size<see cref="int"/>.</param>
        /// <returns>The <see cref="Func{FileItemModel, bool}"/>.</returns>
        private Func<FileItemModel, bool> GetFileExtensionSelector(EnumManager.FileType type, string first, int size)
        {
            // The pattern needs exactly four digits after the prefix, one more character and then
            // one or more ASCII letters or digits up to the end, for example "P0042.csv". The
            // prefix is put into the pattern as it is.
            string pattern = @"^" + first + @"[0-9]{4}.([a-z]|[A-Z]|[0-9])+$";
            switch (type)
            {
                // Each file-type case adds that type's flag on FileItemModel; any type without its
                // own case is matched on the name pattern alone.
                case EnumManager.FileType.FILE_TRACE:
                    return (item) => Regex.IsMatch(item.FileName, pattern) && item.IsOsaTraceFile;
                case EnumManager.FileType.FILE_DATA:
                    return (item) => Regex.IsMatch(item.FileName, pattern) && item.IsOsaDataFile;
                case EnumManager.FileType.FILE_SETTING:
                    return (item) => Regex.IsMatch(item.FileName, pattern) && item.IsOsaSettingFile;
                case EnumManager.FileType.FILE_TRACE_ALL:
                    return (item) => Regex.IsMatch(item.FileName, pattern) && item.IsOsaAllTraceFile;
                case EnumManager.FileType.FILE_PROGRAM:
                    return (item) => Regex.IsMatch(item.FileName, pattern) && item.IsOsaProgramFile;
                case EnumManager.FileType.FILE_LOGGING:
                    return (item) => Regex.IsMatch(item.FileName, pattern) && item.IsOsaLoggingFile;
                default:
                    return (item) => Regex.IsMatch(item.FileName, pattern);
            }
        }

        /// <summary>The SetTraceData.</summary>
        /// <param name="trace">The trace<see cref="int"/>.</param>
        /// <param name="traceModel">The traceModel<see cref="TraceModel"/>.</param>
        public void SetTraceData(int trace, TraceModel traceModel)
        {
            // One trace update feeds both the single-trace and the all-trace panels. Each call
            // returns early when its type is not registered.
            SetTraceData(EnumManager.FileType.FILE_TRACE, trace, traceModel);
            SetTraceData(EnumManager.FileType.FILE_TRACE_ALL, trace, traceModel);
        }

        /// <summary>The SetTraceData.</summary>
        /// <param name="key">The key<see cref="EnumManager.FileType"/>.</param>
        /// <param name="trace">The trace<see cref="int"/>.</param>
        /// <param name="traceModel">The traceModel<see cref="TraceModel"/>.</param>
        private void SetTraceData(EnumManager.FileType key, int trace, TraceModel traceModel)
        {
            if (!_saveViewModelDic.ContainsKey(key))
            {
                return;
            }

            IFileSaveViewModel saveViewModel = _saveViewModelDic[key];
            if (key == EnumManager.FileType.FILE_TRACE)
            {
                // The selection is read before the list is touched, so it can be put back after an
                // item is replaced.
                int selectedSaveTraceIndex = -1;
                if (saveViewModel is FileSaveTraceViewModel model)
                {
                    selectedSaveTraceIndex = model.SelectedSaveTraceIndex;

                    TraceInfo traceInfo = new TraceInfo(trace, traceModel);

                    var saveTraceInfos = model.SaveTraceInfos;
                    if (saveTraceInfos != null)
                    {
                        // A matching trace number is replaced in place; the first match is the one
                        // replaced.
                        if (saveTraceInfos.Any(sti => sti.Trace == trace))
                        {
                            int index = saveTraceInfos.IndexOf(saveTraceInfos.Where(sti => sti.Trace == trace).First());
                            model.SaveTraceInfos[index] = traceInfo;
                            // Replacing the item at an index can move a bound selection, so the
                            // earlier index is restored when it has changed. The append branch
                            // does not do this.
                            if (model.SelectedSaveTraceIndex != selectedSaveTraceIndex)
                            {
                                model.SelectedSaveTraceIndex = selectedSaveTraceIndex;
                            }
                        }
                        else
                        {
                            // A new trace is added by building a fresh collection ordered by trace
                            // number and assigning it whole. Adding trace 2 to [1, 3], for
                            // example, gives [1, 2, 3]. A null SaveTraceInfos is left null and the
                            // update is dropped.
                            ObservableCollection<TraceInfo> newTraceInfos = new ObservableCollection<TraceInfo>(saveTraceInfos);
                            newTraceInfos.Add(traceInfo);
                            model.SaveTraceInfos = new ObservableCollection<TraceInfo>(newTraceInfos.OrderBy(sti => sti.Trace));
                        }
                    }
                }
            }

            else if (key == EnumManager.FileType.FILE_TRACE_ALL)
            {
                if (saveViewModel is FileSaveAllTraceViewModel model)
                {
                    TraceInfo traceInfo = new TraceInfo(trace, traceModel);

                    var saveTraceInfos = model.SaveTraceInfos;
                    if (saveTraceInfos != null)
                    {
                        // Same replace-or-insert rule as the single-trace list, without any
                        // selection to restore.
                        if (saveTraceInfos.Any(sti => sti.Trace == trace))
                        {
                            int index = saveTraceInfos.IndexOf(saveTraceInfos.Where(sti => sti.Trace == trace).First());
                            model.SaveTraceInfos[index] = traceInfo;
                        }
                        else
                        {
                            ObservableCollection<TraceInfo> newTraceInfos = new ObservableCollection<TraceInfo>(saveTraceInfos);
                            newTraceInfos.Add(traceInfo);
                            model.SaveTraceInfos = new ObservableCollection<TraceInfo>(newTraceInfos.OrderBy(sti => sti.Trace));
                        }
                    }
                }
            }
        }

        /// <summary>The UpdateSaveTraceInfos.</summary>
        /// <param name="key">The key<see cref="EnumManager.FileType"/>.</param>
        private void UpdateSaveTraceInfos(EnumManager.FileType key)
        {
            if (key == EnumManager.FileType.FILE_TRACE)
            {
                // This indexes the dictionary directly, so the key must be present;
                // UpdateFileFilter checks ContainsKey before calling. SaveTraceInfos is iterated
                // without a null check.
                if (!(_saveViewModelDic[key] is FileSaveTraceViewModel model))
                {
                    return;
                }
                foreach (TraceInfo v in model.SaveTraceInfos)
                {
                    // Each entry's plot model is rebuilt so the trace previews redraw when the
                    // panel is shown again.
                    v.UpdatePlotModel();
                }
            }

            else if (key == EnumManager.FileType.FILE_TRACE_ALL)
            {
                if (!(_saveViewModelDic[key] is FileSaveAllTraceViewModel model))
                {
                    return;
                }
                foreach (TraceInfo v in model.SaveTraceInfos)
                {
                    v.UpdatePlotModel();
                }
            }
        }

        /// <summary>Defines the <see cref="FileSaveDialogViewModel" />.</summary>
        /// <param name="filerModel">The filerModel<see cref="FilerModel"/>.</param>
        /// <param name="mainWindow">The mainWindow<see cref="FileSaveMainWindow"/>.</param>
        public FileSaveDialogViewModel(FilerModel filerModel, FileSaveMainWindow mainWindow) : base(filerModel)
        {
            _fileSaveMainWindow = mainWindow;

            // Eight rows for the file list view, a base-class setting that applies to this dialog.
            FILE_LISTVIEW_ROWS = 8;

            // The thumbnail layout values are handed to the base class, which uses them in
            // SetThumbnailChildWidth and the scroll handling.
            ThumbnailStep = THUMBNAILSTEP;
            ThumbnailDisplayCount = THUMBNAILDISPLAY;
            ThumbnailChildLongWidth = THUMBNAIL_CHILD_LONGWIDTH;
            ThumbnailChildShortWidth = THUMBNAIL_CHILD_SHORTWIDTH;

            // Numbering comes first, so it is the default mode. The field is set directly, which
            // skips the setter, so no name is generated before the dialog is shown.
            _autoNames = new List<string>
            {
                EnumManager.GetAutoNameString(EnumManager.AutoName.AUTO_FILENAME_NUMBER),
                EnumManager.GetAutoNameString(EnumManager.AutoName.AUTO_FILENAME_DATE)
            };
            _selectedAutoName = _autoNames.FirstOrDefault();
            NewFolderCommand = new DelegateCommand(() =>
            {
                // A new folder starts with an empty name and the directory flag set, so the naming
                // dialog checks it as a folder inside the current directory.
                SetFileNameDialog setFileNameDialog = new SetFileNameDialog(
                                            new SetFileNameDialogViewModel(_filerModel.CurrentDir, "", true));
                setFileNameDialog.InitTitle(SetFileNameDialog.TargetType.Folder);
                DialogHelper.ShowDialog(setFileNameDialog, _fileSaveMainWindow, async (s, e) => {
                    if (setFileNameDialog.Result)
                    {
                        // The busy state is switched on before the awaited create. The result is
                        // then reported and the new folder selected by name.
                        APIManager.SetBusyState(true);
                        FileOperationHelper.FileOperationResult res =
                                            await FileOperationHelper.CreateDirectory(_filerModel.CurrentDir,
                                                                                  setFileNameDialog.NewFileName);
                        NotifyCompleteFileOperation(res, "Folder has been created!");
                        SetSelectedFile(setFileNameDialog.NewFileName);
                    }
                    // Focus goes back to the file list whether or not the user confirmed, so
                    // keyboard navigation carries on in the list.
                    _fileListBox.Focus();
                });
            });
            RenameCommand = new DelegateCommand(() =>
            {
                // Rename needs exactly one selected item; with none, or with several, the command
                // does nothing.
                if (_fileListSelectedItem == null)
                {
                    return;
                }
                if (IsMultiSelection)
                {
                    return;
                }
                SetFileNameDialog setFileNameDialog = new SetFileNameDialog(
                                          new SetFileNameDialogViewModel(_filerModel.CurrentDir, _fileListSelectedItem.FileName, _fileListSelectedItem.IsDirectory));
                if (_fileListSelectedItem.IsDirectory)
                {
                    setFileNameDialog.InitTitle(SetFileNameDialog.TargetType.Folder);
                }
                else
                {
                    setFileNameDialog.InitTitle(SetFileNameDialog.TargetType.File);
                }
                DialogHelper.ShowDialog(setFileNameDialog, _fileSaveMainWindow, async (s, e) => {
                    if (setFileNameDialog.Result)
                    {
                        APIManager.SetBusyState(true);
                        // The rename works on the selected item's own folder rather than the
                        // current directory, passing its old name, the new name and whether it is
                        // a folder.
                        FileOperationHelper.FileOperationResult res =
                                            await FileOperationHelper.Rename(_fileListSelectedItem.Folder,
                                                            _fileListSelectedItem.FileName,
                                                            setFileNameDialog.NewFileName,
                                                            _fileListSelectedItem.IsDirectory);
                        NotifyCompleteFileOperation(res, "Rename completed!");
                        SetSelectedFile(setFileNameDialog.NewFileName);
                    }
                    _fileListBox.Focus();
                });
            });
            // Delete acts on _fileListSelectedItem only, after a yes/no question; it does not
            // check IsMultiSelection.
            DeleteCommand = new DelegateCommand(() =>
            {
                if (_fileListSelectedItem == null)
                {
                    return;
                }
                MessageDialog messageDialog = new MessageDialog
                {
                    DialogType = Control.EnumManager.MessageDialogType.Question,
                };
                messageDialog.SetTitle("Question");
                messageDialog.SetMainText("Are you sure to delete the File(s)?");
                DialogHelper.ShowDialog(messageDialog, _fileSaveMainWindow, async (s, e) => {
                    if (messageDialog.Result)
                    {
                        APIManager.SetBusyState(true);
                        // The progress dialog uses a range of 0 to 1 and is closed once the
                        // awaited delete returns, whatever the result.
                        ProgressDialog progress = new ProgressDialog("Now processing...", "Deleting files now...", 0, 1);
                        DialogHelper.ShowDialog(progress, _fileSaveMainWindow, null);
                        FileOperationHelper.FileOperationResult res =
                                            await FileOperationHelper.DeleteFileItem(_fileListSelectedItem.FullPath, _fileListSelectedItem.IsDirectory);
                        progress.Close();
                        // The preview image is cleared only after a successful delete of an image
                        // file, so a failed delete leaves the preview in place.
                        if ((res == FileOperationHelper.FileOperationResult.RESULT_OK) && _fileListSelectedItem.IsImageFile)
                        {
                            SelectedImageSource = null;
                        }
                        NotifyCompleteFileOperation(res, "Deletion of selected file is completed.");
                    }
                    _fileListBox.Focus();
                });
            });
            CloseSaveDialogCommand = new DelegateCommand(() =>
            {
                _fileSaveMainWindow.CloseFileDialog();
            });
            // Runs when the view hands over its ListBox. The scroll handler is attached only when
            // a ScrollViewer is found, and thumbnail widths are recalculated then.
            BindFileListBoxCommand = new DelegateCommand<ListBox>((lb) =>
            {
                _fileListBox = lb;
                if (_fileListBox != null)
                {
                    if (AttachedPropertyHelper.GetScrollViewer(_fileListBox) is ScrollViewer scrollViewer)
                    {
                        scrollViewer.ScrollChanged += ScrollViewer_ScrollChanged;
                        SetThumbnailChildWidth();
                    }
                }
            });
            // Unlike SetAutoFileName, this copies the extension even when it is null or empty, and
            // it leaves FileName alone.
            SetAutoFileExtensionCommand = new DelegateCommand(() =>
            {
                if (_currentSaveSetupViewModel != null)
                {
                    CurrentExtension = _currentSaveSetupViewModel.GetSaveFileExtension();

                }
            });
            // The two focus commands keep _isFileNameFocused current, and the key handler below
            // reads it.
            GotFocusFileNameTextCommand = new DelegateCommand(() =>
            {
                _isFileNameFocused = true;
            });
            LostFocusFileNameTextCommand = new DelegateCommand(() =>
            {
                _isFileNameFocused = false;
            });
            PreviewKeyDownCommand = new DelegateCommand<KeyEventArgs>((e) =>
            {
                // Keys go to the list's key handling and are marked handled only while the file
                // name box lacks focus, so typing a name is never intercepted.
                if (!_isFileNameFocused)
                {
                    ProcKeyDown(e);
                    e.Handled = true;
                }
            });
            PropertyChanged += (s, e) =>
            {
                // Selecting a file in the list copies its name, without extension, into FileName
                // when GetLockChangeFileName allows it. Folders and a cleared selection leave the
                // name as it is.
                if (e.PropertyName == "FileListSelectedItem" && GetLockChangeFileName())
                {
                    if (FileListSelectedItem == null)
                    {
                        return;
                    }
                    if (!FileListSelectedItem.IsDirectory)
                    {
                        FileName = Path.GetFileNameWithoutExtension(_fileListSelectedItem.FileName);
                    }
                }
            };
            SaveFileCommand = new DelegateCommand(() =>
            {
                // The save command always goes through SaveTrace, so validation and the overwrite
                // question run before ExecuteSave for every file type.
                SaveTrace();
            });
        }

        /// <summary>The ShowDialog.</summary>
        public override void ShowDialog()
        {
            base.ShowDialog();
            // The first SetAutoFileName uses whichever setup view model is already current.
            // UpdateFileFilter then switches to the selected type's pair and regenerates the name
            // again with its prefix and extension.
            SetAutoFileName();
            UpdateFileFilter();

        }

        /// <summary>The FileListChangedEventHandler.</summary>
        /// <param name="sender">The sender<see cref="object"/>.</param>
        /// <param name="e">The e<see cref="EventArgs"/>.</param>
        protected override void FileListChangedEventHandler(object sender, EventArgs e)
        {
            base.FileListChangedEventHandler(sender, e);
            // The free number depends on the listed files, so the suggestion is rebuilt after the
            // base class refreshes the list, for example after a save or a folder change.
            SetAutoFileName();
        }

        /// <summary>The UpdateFileFilter.</summary>
        private void UpdateFileFilter()
        {
            if (_selectedFilter != null)
            {
                if (_selectedFilter is FileTypeDropDownButtonItem item)
                {
                    if (_saveViewModelDic.ContainsKey(item.Type))
                    {
                        // Trace plots are refreshed only for registered types; for other types
                        // this step is skipped while the rest of the update still runs.
                        UpdateSaveTraceInfos(item.Type);
                    }
                }
            }
            // The order matters: the view models must be swapped before SetAutoFileName, because
            // the prefix and extension come from CurrentSaveSetupViewModel.
            SetThumbnailChildWidth();
            UpdateFileSaveView();
            UpdateFileSaveSetupView();
            SetAutoFileName();
        }

        /// <summary>The GetSelectedProgram.</summary>
        /// <returns>The <see cref="int"/>.</returns>
        public int GetSelectedProgram()
        {
            // This default is 0, not -1 as in GetSelectedTrace, so an unregistered program type
            // reads like program index 0.
            int result = 0;
            if (_saveViewModelDic != null)
            {
                if (_saveViewModelDic.ContainsKey(EnumManager.FileType.FILE_PROGRAM))
                {
                    if (_saveViewModelDic[EnumManager.FileType.FILE_PROGRAM] is FileSaveProgramViewModel programViewModel)
                    {
                        result = programViewModel.SelectedSaveProgramIndex;
                    }
                }
            }
            return result;
        }

        /// <summary>The SetSelectedProgram.</summary>
        /// <param name="no">The no<see cref="int"/>.</param>
        public void SetSelectedProgram(int no)
        {
            if (_saveViewModelDic != null)
            {
                if (_saveViewModelDic.ContainsKey(EnumManager.FileType.FILE_PROGRAM))
                {
                    if (_saveViewModelDic[EnumManager.FileType.FILE_PROGRAM] is FileSaveProgramViewModel programViewModel)
                    {
                        programViewModel.SelectedSaveProgramIndex = no;
                    }
                }
            }
        }

        /// <summary>The SetProgramData.</summary>
        /// <param name="no">The no<see cref="int"/>.</param>
        /// <param name="active">The active<see cref="int"/>.</param>
        /// <param name="label">The label<see cref="string"/>.</param>
        public void SetProgramData(int no, int active, string label)
        {
            if (_saveViewModelDic != null)
            {
                if (_saveViewModelDic.ContainsKey(EnumManager.FileType.FILE_PROGRAM))
                {
                    if (_saveViewModelDic[EnumManager.FileType.FILE_PROGRAM] is FileSaveProgramViewModel programViewModel)
                    {
                        // The values are handed through unchanged; checking them is up to the
                        // program view model.
                        programViewModel.SetProgramData(no, active, label);
                    }
                }
            }
        }

        /// <summary>The GetLoggingFileItem.</summary>
        /// <param name="dataFileItem">The dataFileItem<see cref="int"/>.</param>
        /// <returns>The <see cref="bool"/>.</returns>
        public bool GetLoggingFileItem(int dataFileItem)
        {
            bool result = false;
            if (_saveViewModelDic != null)
            {
                if (_saveViewModelDic.ContainsKey(EnumManager.FileType.FILE_LOGGING))
                {
                    if (_saveViewModelDic[EnumManager.FileType.FILE_LOGGING] is FileSaveLoggingViewModel loggingViewModel)
                    {
                        if (loggingViewModel.DataSaves != null)
                        {
                            // Same upper-bound-only check as GetDataFileItem: indexes at or above
                            // Count read as false.
                            if (loggingViewModel.DataSaves.Count > dataFileItem)
                            {
                                result = loggingViewModel.DataSaves[dataFileItem];
                            }
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>The SetLoggingFileItem.</summary>
        /// <param name="dataFileItem">The dataFileItem<see cref="int"/>.</param>
        /// <param name="isSaveObject">The isSaveObject<see cref="bool"/>.</param>
        public void SetLoggingFileItem(int dataFileItem, bool isSaveObject)
        {
            if (_saveViewModelDic != null)
            {
                if (_saveViewModelDic.ContainsKey(EnumManager.FileType.FILE_LOGGING))
                {
                    if (_saveViewModelDic[EnumManager.FileType.FILE_LOGGING] is FileSaveLoggingViewModel loggingViewModel)
                    {
                        if (loggingViewModel.DataSaves != null && loggingViewModel.DataSaves.Count > dataFileItem)
                        {
                            loggingViewModel.DataSaves[dataFileItem] = isSaveObject;
                        }
                    }
                }
            }
        }

        /// <summary>The GetLoggingCsv.</summary>
        /// <returns>The <see cref="int"/>.</returns>
        public int GetLoggingCsv()
        {
            int isCsv = 0;
            if (_saveSetupViewModelDic != null)
            {
                if (_saveSetupViewModelDic.ContainsKey(EnumManager.FileType.FILE_LOGGING))
                {
                    if (_saveSetupViewModelDic[EnumManager.FileType.FILE_LOGGING] is FileSaveLoggingSetupViewModel loggingViewModel)
                    {
                        // The value is inverted: an IsCsv of 1 is reported as 0, and anything else
                        // as 1. 0 is also returned when the logging setup view model is absent.
                        isCsv = loggingViewModel.IsCsv == 1 ? 0 : 1;
                    }
                }
            }
            return isCsv;
        }

        /// <summary>The SetLoggingCsv.</summary>
        /// <param name="set">The set<see cref="int"/>.</param>
        public void SetLoggingCsv(int set)
        {
            if (_saveSetupViewModelDic != null)
            {
                if (_saveSetupViewModelDic.ContainsKey(EnumManager.FileType.FILE_LOGGING))
                {
                    if (_saveSetupViewModelDic[EnumManager.FileType.FILE_LOGGING] is FileSaveLoggingSetupViewModel loggingViewModel)
                    {
                        // Mirrors GetLoggingCsv: set 1 stores IsCsv 0 and any other value stores
                        // 1, so SetLoggingCsv(1) followed by GetLoggingCsv() returns 1, and 0
                        // round-trips to 0.
                        loggingViewModel.IsCsv = set == 1 ? 0 : 1;
                    }
                }
            }
        }

    }
}
