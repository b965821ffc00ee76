/*
 * Sets the compressed-file type for the save dialog; the extension and leading-string lookups come
 * unchanged from the base class.
 */
using Prism.Mvvm;
using LandaNia.Core.Interfaces.DialogInterfaces;
using LandaNia.Models;

namespace LandaNia.ViewModels.FileSaveDialogViewModels
{
    namespace FileSaveSetupViewModels
    {
        /// <summary>
        /// 圧縮ファイル保存用ViewModel
        /// </summary>
        public class FileSaveZipSetupViewModel : FileSaveSetupBase
        {
//-------------------------------------------------------------------------------------------------------------------
            /// <summary>
            /// コンストラクタ
            /// </summary>
            public FileSaveZipSetupViewModel()
            {
                // For this type the base class returns the first extension listed for the current
                // model, or null when none is listed.
                _fileType = EnumManager.FileType.FILE_ZIP;
            }
        }
    }
}
