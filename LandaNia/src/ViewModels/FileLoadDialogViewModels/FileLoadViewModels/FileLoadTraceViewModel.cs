/*
 * Holds the trace list for the single-trace load dialog, together with the index of the chosen
 * entry. At construction the list gets one TraceInfo for each TraceName value, and the selection
 * starts at index 0, the first entry.
 */
using System;
using System.Collections.ObjectModel;
using LandaNia.Core.Interfaces.DialogInterfaces;
using LandaNia.Models;
using Prism.Mvvm;

namespace LandaNia.ViewModels.FileLoadDialogViewModels.FileLoadViewModels
{
    /// <summary>
    /// ロードダイアログのViewModel(トレース用)
    /// </summary>
    public class FileLoadTraceViewModel : BindableBase, IFileLoadViewModel
    {
        /// <summary>
        /// 選択されているトレースインデックス
        /// </summary>
        public int SelectedLoadTraceIndex{
            get => _selectedLoadTraceIndex;
            set => SetProperty(ref _selectedLoadTraceIndex, value);
        }
        /// <summary>
        /// The selection starts at 0, so the first trace in the list stays selected until another
        /// one is picked.
        /// </summary>
        private int _selectedLoadTraceIndex = 0;

        /// <summary>
        /// ロードダイアログの設定リスト
        /// </summary>
        public ObservableCollection<TraceInfo> LoadTraceInfos
        {
            get => _loadTraceInfos;
            set => SetProperty(ref _loadTraceInfos, value);
        }
        private ObservableCollection<TraceInfo> _loadTraceInfos = new ObservableCollection<TraceInfo>();

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public FileLoadTraceViewModel()
        {
            // Entries follow the order of Enum.GetValues, which is ascending by numeric value, so
            // index 0 is the trace with the lowest value.
            foreach (var val in Enum.GetValues(typeof(EnumManager.TraceName)))
            {
                var item = new TraceInfo((int)val);
                _loadTraceInfos.Add(item);
            }
        }
    }
}
