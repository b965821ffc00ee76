/*
 * Holds the settings for saving data files: the output format as a DataFileType and whether to
 * append to an existing file. The extension methods are inherited unchanged, so the chosen format
 * has no effect on the extension the base class returns.
 */
using Prism.Commands;
using Prism.Mvvm;
using LandaNia.Core.Interfaces.DialogInterfaces;
using LandaNia.Core.Helpers;
using LandaNia.Models;

namespace LandaNia.ViewModels.FileSaveDialogViewModels
{
    namespace FileSaveSetupViewModels
    {
        /// <summary>
        /// データファイル保存用ViewModel
        /// </summary>
        public class FileSaveDataSetupViewModel : FileSaveSetupBase
        {
            EnumManager.DataFileType _dataFileType;
            bool _isAdd;

            //データ出力形式
            public EnumManager.DataFileType DataFileType
            {
                get
                {
                    return _dataFileType;
                }
                set
                {
                    // Both setters go through SetProperty, so bound controls are notified only
                    // when the value actually changes.
                    SetProperty(ref _dataFileType, value);
                }
            }
            //追記
            public bool IsAdd
            {
                get
                {
                    return _isAdd;
                }
                set
                {
                    SetProperty(ref _isAdd, value);
                }
            }

            /// <summary>
            /// コンストラクタ
            /// </summary>
            public FileSaveDataSetupViewModel()
            {
                // This class does not override the extension methods, so the base returns the
                // first extension listed for FILE_DATA and the current model.
                _fileType = EnumManager.FileType.FILE_DATA;
            }
        }
    }
}
