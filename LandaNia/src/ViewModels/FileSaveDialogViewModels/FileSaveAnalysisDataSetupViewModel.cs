/*
 * Sets the analysis-data file type for the save dialog, and takes its extension and leading-string
 * lookups unchanged from the base class.
 */
using Prism.Mvvm;
using LandaNia.Core.Interfaces.DialogInterfaces;
using LandaNia.Models;

namespace LandaNia.ViewModels.FileSaveDialogViewModels
{
    namespace FileSaveSetupViewModels
    {
        /// <summary>
        /// 解析データ情報ファイル保存用ViewModel
        /// </summary>
        class FileSaveAnalysisDataSetupViewModel : FileSaveSetupBase
        {
//-------------------------------------------------------------------------------------------------------------------
            /// <summary>
            /// コンストラクタ
            /// </summary>
            public FileSaveAnalysisDataSetupViewModel()
            {
                // The base class passes this file type to both of its lookups.
                _fileType = EnumManager.FileType.FILE_ANALYSIS_DATA;
            }
        }
    }
}
