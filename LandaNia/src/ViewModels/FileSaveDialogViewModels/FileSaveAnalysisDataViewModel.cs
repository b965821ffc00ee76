using Prism.Commands;
using Prism.Mvvm;
using LandaNia.Core.Interfaces.DialogInterfaces;
using LandaNia.Models;

namespace LandaNia.ViewModels.FileSaveDialogViewModels
{
    namespace FileSaveViewModels
    {
        /// <summary>
        /// 解析データファイル保存用ViewModel
        /// </summary>
        class FileSaveAnalysisDataViewModel : BindableBase, IFileSaveViewModel
        {
            /// <summary>
            /// コンストラクタ
            /// </summary>
            public FileSaveAnalysisDataViewModel()
            {
            }
        }
    }
}
