using LandaNia.Core.Interfaces.DialogInterfaces;
using Prism.Mvvm;

namespace LandaNia.ViewModels.FileLoadDialogViewModels.FileLoadViewModels
{
    /// <summary>
    /// ロードダイアログのViewModel(設定用)
    /// </summary>
    public class FileLoadSettingViewModel : BindableBase, IFileLoadViewModel
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public FileLoadSettingViewModel()
        {
        }
    }
}
