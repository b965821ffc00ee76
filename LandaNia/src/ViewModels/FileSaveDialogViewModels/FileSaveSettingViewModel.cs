using Prism.Commands;
using Prism.Mvvm;
using LandaNia.Core.Interfaces.DialogInterfaces;
using LandaNia.Models;

namespace LandaNia.ViewModels.FileSaveDialogViewModels
{
    namespace FileSaveViewModels
    {
        /// <summary>
        /// 設定情報ファイル保存用ViewModel
        /// </summary>
        public class FileSaveSettingViewModel : BindableBase, IFileSaveViewModel
        {
            /// <summary>
            /// コンストラクタ
            /// </summary>
            public FileSaveSettingViewModel()
            {
            }
        }
    }
}
