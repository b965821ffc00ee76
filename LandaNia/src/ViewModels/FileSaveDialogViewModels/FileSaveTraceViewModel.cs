/*
 * Holds the trace entries offered when saving a single trace, together with the selected position
 * among them.
 */
using System.Collections.ObjectModel;
using Prism.Mvvm;
using Prism.Commands;
using LandaNia.Core.Interfaces.DialogInterfaces;
using LandaNia.Models;

namespace LandaNia.ViewModels.FileSaveDialogViewModels
{
    namespace FileSaveViewModels
    {
        /// <summary>
        /// トレースファイル保存用ViewModel
        /// </summary>
        public class FileSaveTraceViewModel : BindableBase, IFileSaveViewModel
        {
            // コンボボックス選択値
            int _selectedSaveTraceIndex;
            /// <summary>
            /// Starts at 0 and is never checked against SaveTraceInfos, so it can point past the
            /// end of an empty or shorter collection.
            /// </summary>
            public int SelectedSaveTraceIndex
            {
                get { return _selectedSaveTraceIndex; }
                set { SetProperty(ref _selectedSaveTraceIndex, value); }
            }

            // トレースファイル情報
            public ObservableCollection<TraceInfo> SaveTraceInfos
            {
                get { return _saveTraceInfos; }
                set { SetProperty(ref _saveTraceInfos, value); }
            }
            /// <summary>
            /// Starts empty rather than null. Replacing the whole collection raises
            /// PropertyChanged, while changes inside it raise the collection's own events.
            /// </summary>
            ObservableCollection<TraceInfo> _saveTraceInfos = new ObservableCollection<TraceInfo>();
//-------------------------------------------------------------------------------------------------------------------
            /// <summary>
            /// コンストラクタ
            /// </summary>
            public FileSaveTraceViewModel()
            {
            }
        }
    }
}
