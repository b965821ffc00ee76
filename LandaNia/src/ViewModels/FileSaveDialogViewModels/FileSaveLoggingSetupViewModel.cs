/*
 * Holds the settings for saving logging files: the file type plus an IsCsv value stored as an int.
 * The extension still comes from the base class as the first one listed.
 */
using Prism.Mvvm;
using LandaNia.Core.Interfaces.DialogInterfaces;
using LandaNia.Models;

namespace LandaNia.ViewModels.FileSaveDialogViewModels
{
    namespace FileSaveSetupViewModels
    {
        /// <summary>
        /// ロギングファイル保存用ViewModel
        /// </summary>
        public class FileSaveLoggingSetupViewModel : FileSaveSetupBase
        {
            int _isCsv;
            /// <summary>
            /// Starts at 0. This class puts no range on the value and never reads it.
            /// </summary>
            public int IsCsv
            {
                get { return _isCsv; }
                set { SetProperty(ref _isCsv, value); }
            }
//-------------------------------------------------------------------------------------------------------------------
            /// <summary>
            /// コンストラクタ
            /// </summary>
            public FileSaveLoggingSetupViewModel()
            {
                _fileType = EnumManager.FileType.FILE_LOGGING;
            }
        }
    }
}
