/*
 * Represents one entry of a file browser and works out, by reading the file, which instrument file
 * kind it is. The constructor records file-system facts and picks an icon. InitFileListData then
 * runs the matching OsaUtility check, sets the IsOsa flags and label, and for data files loads
 * their text lines. InitThumbnail loads trace values on a background task, caches a thinned point
 * list and builds a small OxyPlot chart, raising change notifications so bound views refresh.
 * Dispose drops only the chart, so once the thumbnail has loaded, a later InitThumbnail rebuilds
 * it from the cache without reading the file again.
 */
#region using

using System;
using System.IO;
using System.Windows;
using System.Windows.Media;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Text;
using OxyPlot;
using OxyPlot.Axes;
using Prism.Mvvm;
using OSACoreWrapper;
using LandaNia.Core.Helpers;
using OxyPlot.Series;

#endregion // using

namespace LandaNia.Models
{
    public class FileItemModel : BindableBase, IDisposable
    {
        public string SvgIconResource { get; set; }
        public bool IsSelected
        {
            get { return _isSelected; }
            set { SetProperty(ref _isSelected, value); }
        }

        #region Public Property of OSA files
        public bool IsOsaTraceFile { get; private set; }
        public bool IsOsaDataFile { get; private set; }
        public bool IsOsaAllTraceFile { get; private set; }
        public bool IsOsaSettingFile { get; private set; }
        public bool IsOsaProgramFile { get; private set; }
        public bool IsOsaLoggingFile { get; private set; }
        public bool IsOsaFile { get; private set; }
        public bool IsImageFile { get; private set; }
        #endregion // OSA files

        public string FileName { get; set; }
        public bool IsDirectory { get; private set; }
        public string FullPath { get; private set; }
        public string Folder { get; private set; }
        public DateTime CreateTime { get; private set; }
        public DateTime UpdateTime { get; private set; }
        public string Extension { get; private set; }
        public PlotModel PlotModel { get; private set; }
        /// <summary>
        /// InitThumbnail clears this as soon as it starts or schedules the load, before the
        /// background task has finished; Dispose sets it back to true.
        /// </summary>
        public bool IsNeedPlotModelInit { get; private set; } = true;
        public string Label { get; private set; }
        public string Center { get; private set; }
        public string SamplingPoint { get; private set; }
        public string Span { get; private set; }
        public string RefLevel { get; private set; }
        public string Resolution { get; private set; }
        public string Sens { get; private set; }
        public double MaxLevel { get; private set; }
        public double MinLevel { get; private set; }
        public MeasInfo MeasInfo { get; private set; }

        /// <summary>
        /// Set by InitFileListData once the type checks have run, whether they matched, failed or
        /// threw.
        /// </summary>
        public bool IsAlreadyInit { get; set; } = false;
        /// <summary>
        /// Set at the end of the background load; when true, InitThumbnail only rebuilds the chart
        /// from cached values.
        /// </summary>
        public bool IsAlreadyInitThumbnail { get; set; } = false;

        #region Data file info
        /// <summary>
        /// Text lines of a data file, filled by InitDataFile with carriage returns removed and the
        /// first line dropped.
        /// </summary>
        public string[] DataFileInfos { get; private set; }
        #endregion

        #region Private Fields
        private bool _isSelected;
        /// <summary>
        /// Thinned trace points bound to the thumbnail series; null until a load finds trace data.
        /// </summary>
        private List<object> _thumbnailTraceData;
        /// <summary>
        /// Keeps a second load task for this item from starting while one is still running.
        /// </summary>
        private bool _isNowInitThumbnail;
        private const string DIR_LABEL = "";
        #endregion // Private Fields

        /// <summary>
        /// Data files are read as code page 932, which .NET provides only once registered.
        /// </summary>
        static FileItemModel()
        {
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
        }

        /// <summary>
        /// All type flags start false and become true only through InitFileListData or
        /// InitThumbnail; the measurement info is kept for the later trace load.
        /// </summary>
        public FileItemModel(FileInfo fileInfo, MeasInfo measInfo)
        {
            this.IsDirectory = false;
            this.IsOsaTraceFile = false;
            this.IsOsaDataFile = false;
            this.IsOsaAllTraceFile = false;
            this.IsOsaSettingFile = false;
            this.IsOsaProgramFile = false;
            this.IsOsaLoggingFile = false;
            this.IsImageFile = false;
            this.IsOsaFile = false;
            this.FileName = fileInfo.Name;
            this.IsDirectory = fileInfo.Attributes.HasFlag(System.IO.FileAttributes.Directory);
            this.FullPath = fileInfo.FullName;
            this.Folder = fileInfo.DirectoryName;
            this.CreateTime = fileInfo.CreationTime;
            // The last write time is the key used for date sorting in OSAFileSort.
            this.UpdateTime = File.GetLastWriteTime(this.FullPath);
            // Upper-cased so that comparisons match the form tested in InitFileListData; for
            // example "scan.csv" gives ".CSV".
            this.Extension = Path.GetExtension(this.FullPath).ToUpper();
            if (this.IsDirectory)
            {
                // Folders get the fixed folder icon and label; files get an icon looked up from
                // their extension.
                this.SvgIconResource = CreateFolderSvgIcon();
                this.Label = DIR_LABEL;
            }
            else
            {
                // An image file is one whose extension appears among the display extensions of the
                // graphics entry in the type table.
                this.IsImageFile = EnumManager.FileExtensionTable.FirstOrDefault(t => t.FileType == EnumManager.FileType.FILE_GRAPHICS).DisplayFileExtensions.Contains(Path.GetExtension(this.FullPath).ToUpper());
                this.SvgIconResource = CreateFileSvgIcon(Extension);
            }
            this.MeasInfo = measInfo;
        }

        /// <summary>
        /// Classifies the file by extension first, then confirms by content. A CSV is tried as a
        /// trace, then as an all-trace, then as a data file, and as a logging file only when
        /// isLogCsvFile is true, stopping at the first match. Any other listed extension goes to
        /// the single check of the first list that contains it.
        /// </summary>
        public void InitFileListData(bool isLogCsvFile)
        {
            var traceExts = EnumManager.FileExtensionTable.FirstOrDefault(t => t.FileType == EnumManager.FileType.FILE_TRACE).DisplayFileExtensions;
            var allTraceExts = EnumManager.FileExtensionTable.FirstOrDefault(t => t.FileType == EnumManager.FileType.FILE_TRACE_ALL).DisplayFileExtensions;
            var settingExts = EnumManager.FileExtensionTable.FirstOrDefault(t => t.FileType == EnumManager.FileType.FILE_SETTING).DisplayFileExtensions;
            var dataExts = EnumManager.FileExtensionTable.FirstOrDefault(t => t.FileType == EnumManager.FileType.FILE_DATA).DisplayFileExtensions;
            var progExts = EnumManager.FileExtensionTable.FirstOrDefault(t => t.FileType == EnumManager.FileType.FILE_PROGRAM).DisplayFileExtensions;
            var logExts = EnumManager.FileExtensionTable.FirstOrDefault(t => t.FileType == EnumManager.FileType.FILE_LOGGING).DisplayFileExtensions;

            if (Extension == ".CSV" ||
            traceExts.Contains(Extension) ||
            allTraceExts.Contains(Extension) ||
            settingExts.Contains(Extension) ||
            dataExts.Contains(Extension) ||
            progExts.Contains(Extension) ||
            logExts.Contains(Extension))
            {
                // Any exception from reading or checking is swallowed; flags set before the
                // failure remain, and the item is still marked as initialized below.
                try
                {
                    if (Extension == ".CSV")
                    {
                        if (CheckTraceFile(this.FullPath) == false)
                        {
                            if (CheckAllTraceFile(this.FullPath) == false)
                            {
                                if (CheckDataFile(this.FullPath) == false)
                                {
                                    if (isLogCsvFile)
                                    {
                                        if (CheckLoggingFile(this.FullPath))
                                        {
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else if (traceExts.Contains(Extension))
                    {
                        CheckTraceFile(this.FullPath);
                    }
                    else if (allTraceExts.Contains(Extension))
                    {
                        CheckAllTraceFile(this.FullPath);
                    }
                    else if (settingExts.Contains(Extension))
                    {
                        CheckSettingFile(this.FullPath);
                    }
                    else if (dataExts.Contains(Extension))
                    {
                        CheckDataFile(this.FullPath);
                    }
                    else if (progExts.Contains(Extension))
                    {
                        CheckProgramFile(this.FullPath);
                    }
                    else if (logExts.Contains(Extension))
                    {
                        CheckLoggingFile(this.FullPath);
                    }
                }
                catch (Exception)
                {
                }
            }
            this.IsAlreadyInit = true;
            // True when any one check succeeded; files with unlisted extensions end up false.
            this.IsOsaFile = this.IsOsaDataFile || this.IsOsaTraceFile || this.IsOsaSettingFile || this.IsOsaAllTraceFile || this.IsOsaProgramFile || this.IsOsaLoggingFile;
        }

        /// <summary>
        /// OsaUtility reports a kind of -1 when the file is not of this type; otherwise the
        /// returned label is kept for display and label sorting. The check methods below follow
        /// this pattern, but the setting and data checks keep no label.
        /// </summary>
        private bool CheckTraceFile(string filePath)
        {
            bool ret = false;
            var label = OsaUtility.CheckTraceFile(filePath, out var fileType);
            if (fileType != -1)
            {
                this.IsOsaTraceFile = true;
                Label = label;
                ret = true;
            }
            return ret;
        }

        private bool CheckAllTraceFile(string filePath)
        {
            bool ret = false;
            var label = OsaUtility.CheckAllTraceFile(filePath, out var fileType);
            if (fileType != -1)
            {
                Label = label;
                this.IsOsaAllTraceFile = true;
                ret = true;
            }
            return ret;
        }

        private bool CheckSettingFile(string filePath)
        {
            bool ret = false;
            OsaUtility.CheckSettingFile(filePath, out var fileType);
            if (fileType != -1)
            {
                this.IsOsaSettingFile = true;
                ret = true;
            }
            return ret;
        }

        /// <summary>
        /// The flag is set before InitDataFile runs, and that makes InitDataFile drop the first
        /// line.
        /// </summary>
        private bool CheckDataFile(string filePath)
        {
            bool ret = false;
            OsaUtility.CheckDataFile(filePath, out var fileType);
            if (fileType != -1)
            {
                this.IsOsaDataFile = true;
                this.InitDataFile(filePath);
                ret = true;
            }
            return ret;
        }

        private bool CheckProgramFile(string filePath)
        {
            bool ret = false;
            var label = OsaUtility.CheckProgramFile(filePath, out var fileType);
            if (fileType != -1)
            {
                this.IsOsaProgramFile = true;
                Label = label;
                ret = true;
            }
            return ret;
        }

        private bool CheckLoggingFile(string filePath)
        {
            bool ret = false;
            var label = OsaUtility.CheckLoggingFile(filePath, out var fileType);
            if (fileType != -1)
            {
                this.IsOsaLoggingFile = true;
                Label = label;
                ret = true;
            }
            return ret;
        }

        public void InitThumbnail()
        {
            // The first call starts the load, and calls made while it runs start nothing new. Once
            // it has finished, calls only rebuild the chart.
            if (!this.IsAlreadyInitThumbnail)
            {
                if (!this._isNowInitThumbnail)
                {
                    this._isNowInitThumbnail = true;
                    Task.Run(() =>
                    {
                        // The lock is static, so the trace files of all items are loaded one at a
                        // time across the whole list.
                        lock (lockObj)
                        {
                            TraceModel traceModel = new TraceModel();
                            if (traceModel.GenerateTraceDataFromFile(this.FullPath, this.MeasInfo))
                            {
                                this.Center = traceModel.GetCenterStr();
                                this.Span = traceModel.GetSpanStr();
                                this.RefLevel = traceModel.GetRefLevelStr();
                                this.Resolution = traceModel.GetResolutionStr();
                                this.SamplingPoint = traceModel.SamplingPointsStr;
                                this.Sens = traceModel.GetSensStr();
                                var values = traceModel.GetVerDisplayValues();
                                // The first vertical display value becomes the maximum and the
                                // last the minimum, fixing the thumbnail's vertical range; an
                                // empty list gives 0 for both.
                                this.MaxLevel = values.FirstOrDefault();
                                this.MinLevel = values.LastOrDefault();
                                if (traceModel.HasTraceData)
                                {
                                    // Y data in the trace's current scale type is passed to
                                    // DecimateTraceData with 800 as its target size, and the
                                    // result is cached for every later chart rebuild.
                                    this._thumbnailTraceData = LandaNia.Core.Helpers.TraceHelper.DecimateTraceData(traceModel.GetTraceDataY(traceModel.YScaleType), 800);
                                    this.IsOsaTraceFile = true;
                                }
                            }
                            else
                            {
                                // A file that cannot be parsed as a trace is unmarked, which drops
                                // it from trace filtering in OSAFileFilter.
                                this.IsOsaTraceFile = false;
                            }
                            this.RaisePropertyChanged("IsOsaTraceFile");
                        }
                        // The chart is built outside the lock and notifications are raised from
                        // the worker thread; after a failed load the series has no points.
                        this.PlotModel = this.GetPlotModel(this.MaxLevel, this.MinLevel);
                        this.PlotModel?.InvalidatePlot(true);
                        this.RaisePropertyChanged("PlotModel");
                        this.RaisePropertyChanged("Center");
                        this.RaisePropertyChanged("Span");
                        this.RaisePropertyChanged("RefLevel");
                        this.RaisePropertyChanged("Resolution");
                        this.RaisePropertyChanged("SamplingPoint");
                        this.RaisePropertyChanged("Sens");
                        // Marked only after the chart and the notifications are done, so from then
                        // on the cached branch is used.
                        this.IsAlreadyInitThumbnail = true;
                        this._isNowInitThumbnail = false;
                    });
                }
            }
            else
            {
                // Cached branch: there is no file access, only a fresh chart from the stored
                // levels and points, plus notifications that also publish values set through the
                // Set methods.
                this.PlotModel = this.GetPlotModel(this.MaxLevel, this.MinLevel);
                this.PlotModel?.InvalidatePlot(true);
                this.RaisePropertyChanged("PlotModel");
                this.RaisePropertyChanged("Center");
                this.RaisePropertyChanged("Span");
                this.RaisePropertyChanged("RefLevel");
                this.RaisePropertyChanged("Resolution");
                this.RaisePropertyChanged("SamplingPoint");
                this.RaisePropertyChanged("Sens");
            }
            // Cleared at once, even though the background chart may not exist yet.
            this.IsNeedPlotModelInit = false;
        }
        /// <summary>
        /// Shared by every instance; see the lock in InitThumbnail.
        /// </summary>
        static object lockObj = new object();

        /// <summary>
        /// A read failure leaves DataFileInfos unchanged. Otherwise the bytes are decoded as code
        /// page 932, split on line feeds, and carriage returns are removed.
        /// </summary>
        private void InitDataFile(string filePath)
        {
            byte[] allByte = null;
            try
            {
                allByte = File.ReadAllBytes(filePath);
            }
            catch
            {
            }
            if (allByte == null)
            {
                return;
            }
            var data = Encoding.GetEncoding(932).GetString(allByte).Split('\n');
            this.DataFileInfos = data.Select(t => t.Replace("\r", "")).ToArray();
            // Always true when called from CheckDataFile; for example "H\r\nx\r\ny" becomes H, x,
            // y, and removing the first line leaves x and y.
            if (this.IsOsaDataFile)
            {
                var infos = this.DataFileInfos.ToList();
                infos.RemoveAt(0);
                this.DataFileInfos = infos.ToArray();
            }
        }

        /// <summary>
        /// Builds a bare chart with a black background, axes without ticks, gridlines or labels, a
        /// vertical axis fixed from minLevel to maxLevel, and one line series bound to the cached
        /// points.
        /// </summary>
        public PlotModel GetPlotModel(double maxLevel, double minLevel)
        {
            var plot = new PlotModel()
            {
                PlotMargins = new OxyThickness(7, 7, 7, 7),
                Padding = new OxyThickness(0, 0, 0, 0),
                TitleFontSize = 0,
                SubtitleFontSize = 0,
                TitlePadding = 0,
                Background = OxyColors.Black
            };
            var horzAxis = new LinearAxis()
            {
                Position = AxisPosition.Bottom,
                MajorGridlineStyle = LineStyle.None,
                MinorGridlineStyle = LineStyle.None,
                TickStyle = OxyPlot.Axes.TickStyle.None,
                MinorGridlineThickness = 0,
                AxislineStyle = LineStyle.None,
                LabelFormatter = (d) => string.Empty
            };
            var verAxis = new LinearAxis()
            {
                Position = AxisPosition.Left,
                MajorGridlineStyle = LineStyle.None,
                MinorGridlineStyle = LineStyle.None,
                TickStyle = OxyPlot.Axes.TickStyle.None,
                MinorGridlineThickness = 0,
                Maximum = maxLevel,
                Minimum = minLevel,
                AxislineStyle = LineStyle.None,
                LabelFormatter = (d) => string.Empty
            };
            var lineSeries = new LineSeries()
            {
                ItemsSource = this._thumbnailTraceData,
                FontSize = 0
            };
            // The line is white on the white theme and cyan (0, 255, 255) otherwise.
            if (Control.ThemeManager.GetTheme() == Control.EnumManager.Themes.THEMES_WHITE)
            {
                lineSeries.Color = OxyColors.White;
            }
            else
            {
                lineSeries.Color = OxyColor.FromRgb(0, 255, 255);
            }
            plot.Series.Add(lineSeries);
            plot.Axes.Add(horzAxis);
            plot.Axes.Add(verAxis);
            return plot;
        }

        public static string CreateFolderSvgIcon()
        {
            return "pack://application:,,,/LandaNia;component/src/Resources/Icons/Svgs/Folder.Xaml";
        }

        /// <summary>
        /// The icon lookup by extension is handed to EnumManager.
        /// </summary>
        public static string CreateFileSvgIcon(string extension)
        {
            return EnumManager.GetOSAFileSvgIconFromExtension(extension);

        }

        /// <summary>
        /// Only the chart is dropped; flags, levels and cached points stay, so a later
        /// InitThumbnail can rebuild it.
        /// </summary>
        public void Dispose()
        {
            this.PlotModel = null;
            this.IsNeedPlotModelInit = true;
        }
        /// <summary>
        /// These setters raise no change notification; the new values reach bound views when
        /// InitThumbnail next raises notifications through its cached branch.
        /// </summary>
        public void SetCenter(string center)
        {
            this.Center = center;
        }
        public void SetResolution(string resolution)
        {
            this.Resolution = resolution;
        }
        public void SetSamplingPoint(string samplingPoint)
        {
            this.SamplingPoint = samplingPoint;
        }
        public void SetSpan(string span)
        {
            this.Span = span;
        }
        public void SetRefLevel(string refLevel)
        {
            this.RefLevel = refLevel;
        }
        public void SetSens(string sens)
        {
            this.Sens = sens;
        }
    }
}
