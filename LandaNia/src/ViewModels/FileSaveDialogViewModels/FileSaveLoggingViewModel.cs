/*
 * Gives the logging save dialog a bindable list of save-item flags and holds no other state or
 * logic; the dialog binds to DataSaves and reads or toggles the flags by index.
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
        /// ロギングファイル保存用ViewModel
        /// </summary>
        public class FileSaveLoggingViewModel : BindableBase, IFileSaveViewModel
        {
            // データ保存項目
            public ObservableCollection<bool> DataSaves
            {
                get { return _dataSaves; }
                // Replacing the whole collection raises a change notification through SetProperty;
                // toggling a single flag is reported by the ObservableCollection itself.
                set { SetProperty(ref _dataSaves, value); }
            }
            /// <summary>
            /// A single save item that starts unchecked.
            /// </summary>
            ObservableCollection<bool> _dataSaves = new ObservableCollection<bool>() { false };
//-------------------------------------------------------------------------------------------------------------------
            /// <summary>
            /// コンストラクタ
            /// </summary>
            public FileSaveLoggingViewModel()
            {
            }
        }
    }
}
