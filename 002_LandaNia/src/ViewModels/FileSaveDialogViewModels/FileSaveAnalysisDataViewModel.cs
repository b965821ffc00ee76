using Prism.Commands;
using Prism.Mvvm;
using LandaNia.Core.Interfaces.DialogInterfaces;
using LandaNia.Core.Managers.ConstValueManagers;
using LandaNia.Models;
using LandaNia.Models.ResultClasses;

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
