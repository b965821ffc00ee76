/*
 * Sets the program-information file type for the save dialog; the extension and leading-string
 * lookups come unchanged from the base class.
 */
using Prism.Mvvm;
using LandaNia.Core.Interfaces.DialogInterfaces;
using LandaNia.Models;

namespace LandaNia.ViewModels.FileSaveDialogViewModels
{
    namespace FileSaveSetupViewModels
    {
        /// <summary>
        /// プログラム情報ファイル保存用ViewModel
        /// </summary>
        public class FileSaveProgramSetupViewModel : FileSaveSetupBase
        {
//-------------------------------------------------------------------------------------------------------------------
            /// <summary>
            /// コンストラクタ
            /// </summary>
            public FileSaveProgramSetupViewModel()
            {
                // For this type the base class returns the first extension listed for the current
                // model, or null when the list is empty.
                _fileType = EnumManager.FileType.FILE_PROGRAM;
            }
        }
    }
}
