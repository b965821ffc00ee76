using Prism.Commands;
using Prism.Mvvm;
using LandaNia.Core.Interfaces.DialogInterfaces;
using LandaNia.Models;

namespace LandaNia.ViewModels.FileSaveDialogViewModels
{
    namespace FileSaveViewModels
    {
        /// <summary>
        /// グラフィックファイル保存用ViewModel
        /// </summary>
        class FileSaveGraphicsStandardViewModel : FileSaveGraphicsViewModel
        {
            /// <summary>
            /// コンストラクタ
            /// </summary>
            public FileSaveGraphicsStandardViewModel()
            {
            }
        }
    }
}
