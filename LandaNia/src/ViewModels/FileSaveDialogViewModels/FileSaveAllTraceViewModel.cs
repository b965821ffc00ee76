/*
 * Holds the collection of trace entries shown when saving all traces at once; it only carries data
 * and has no logic of its own.
 */
using System.Collections.ObjectModel;
using Prism.Mvvm;
using LandaNia.Core.Interfaces.DialogInterfaces;
using LandaNia.Models;

namespace LandaNia.ViewModels.FileSaveDialogViewModels
{
    namespace FileSaveViewModels
    {
        /// <summary>
        /// Trace一括ファイル保存用ViewModel
        /// </summary>
        public class FileSaveAllTraceViewModel : BindableBase, IFileSaveViewModel
        {
            // トレースファイル情報
            public ObservableCollection<TraceInfo> SaveTraceInfos
            {
                get { return _saveTraceInfos; }
                set { SetProperty(ref _saveTraceInfos, value); }
            }
            /// <summary>
            /// Starts as an empty collection rather than null. Replacing the whole collection
            /// raises PropertyChanged, while adding or removing entries raises the collection's own
            /// change events.
            /// </summary>
            ObservableCollection<TraceInfo> _saveTraceInfos = new ObservableCollection<TraceInfo>();
//-------------------------------------------------------------------------------------------------------------------
            /// <summary>
            /// コンストラクタ
            /// </summary>
            public FileSaveAllTraceViewModel()
            {
            }
        }
    }
}
