/*
 * Holds one on/off flag for each item the user can include when saving a data file.
 */
using System.Collections.ObjectModel;
using Prism.Mvvm;
using LandaNia.Core.Interfaces.DialogInterfaces;

namespace LandaNia.ViewModels.FileSaveDialogViewModels
{
    namespace FileSaveViewModels
    {
        /// <summary>
        /// データファイル保存用ViewModel
        /// </summary>
        public class FileSaveDataViewModel : BindableBase, IFileSaveViewModel
        {
            // データ保存項目
            public ObservableCollection<bool> DataSaves
            {
                get { return _dataSaves; }
                set { SetProperty(ref _dataSaves, value); }
            }
            /// <summary>
            /// There are six flags; the first four start on and the last two off. Each flag is
            /// identified only by its position, so inserting or reordering entries shifts the
            /// meaning of every flag after it.
            /// </summary>
            ObservableCollection<bool> _dataSaves = new ObservableCollection<bool>() { true, true, true, true, false, false };
//-------------------------------------------------------------------------------------------------------------------
            /// <summary>
            /// コンストラクタ
            /// </summary>
            public FileSaveDataViewModel()
            {
            }
        }
    }
}
