using LandaNia.Core.Interfaces.DialogInterfaces;
using Prism.Mvvm;

namespace LandaNia.ViewModels.FileLoadDialogViewModels.FileLoadViewModels
{
    /// <summary>
    /// ロードダイアログのViewModel(ロギング用)
    /// </summary>
    public class FileLoadLoggingViewModel: BindableBase, IFileLoadViewModel
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public FileLoadLoggingViewModel()
        {
        }
    }
}
