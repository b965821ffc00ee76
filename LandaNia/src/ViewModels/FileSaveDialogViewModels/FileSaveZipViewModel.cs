using Prism.Mvvm;
using LandaNia.Core.Interfaces.DialogInterfaces;
using LandaNia.Models;
using LandaNia.Core.Helpers;

namespace LandaNia.ViewModels.FileSaveDialogViewModels
{
    namespace FileSaveViewModels
    {
        /// <summary>
        /// 圧縮ファイル保存用ViewModel
        /// </summary>
        public class FileSaveZipViewModel : BindableBase, IFileSaveViewModel
        {
            /// <summary>
            /// コンストラクタ
            /// </summary>
            public FileSaveZipViewModel()
            {
            }
        }
    }
}
