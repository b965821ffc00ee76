/*
 * Holds the list shown when all traces are loaded at once: one TraceInfo for each TraceName value,
 * built when the view model is created.
 */
using System;
using System.Collections.ObjectModel;
using LandaNia.Core.Interfaces.DialogInterfaces;
using LandaNia.Models;
using Prism.Mvvm;

namespace LandaNia.ViewModels.FileLoadDialogViewModels.FileLoadViewModels
{
    /// <summary>
    /// ロードダイアログのViewModel（トレース全件ロード用）
    /// </summary>
    public class FileLoadAllTraceViewModel : BindableBase, IFileLoadViewModel
    {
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
        public FileLoadAllTraceViewModel()
        {
            // Enum.GetValues returns the values in ascending numeric order, and each one is passed
            // to TraceInfo as its integer.
            foreach (var val in Enum.GetValues(typeof(EnumManager.TraceName)))
            {
                var item = new TraceInfo((int)val);
                _loadTraceInfos.Add(item);
            }
        }
    }
}
