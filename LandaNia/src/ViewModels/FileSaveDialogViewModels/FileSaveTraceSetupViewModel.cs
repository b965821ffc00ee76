/*
 * Picks the extension for a trace save from a binary/text flag. The getter and setter both fetch
 * the extension list for the file type set in the constructor and the current model, and expect
 * exactly two entries, binary first. SetSaveFileExtension maps an extension back onto IsBinary, so
 * a later GetSaveFileExtension returns that same extension when it is one of the two; the leading
 * string comes from the base class.
 */
using Prism.Mvvm;
using LandaNia.Core.Interfaces.DialogInterfaces;
using LandaNia.Models;
using System.Collections.Generic;
using System.Linq;

namespace LandaNia.ViewModels.FileSaveDialogViewModels
{
    namespace FileSaveSetupViewModels
    {
        /// <summary>
        /// トレースファイル保存用ViewModel
        /// </summary>
        public class FileSaveTraceSetupViewModel : FileSaveSetupBase
        {
            // バイナリ形式
            public bool IsBinary
            {
                get { return _isBinary; }
                set { SetProperty(ref _isBinary, value); }
            }
            /// <summary>
            /// Starts false, so until it is set, the text extension (the second entry) is chosen.
            /// </summary>
            bool _isBinary;
//-------------------------------------------------------------------------------------------------------------------
            /// <summary>
            /// コンストラクタ
            /// </summary>
            public FileSaveTraceSetupViewModel()
            {
                _fileType = EnumManager.FileType.FILE_TRACE;
            }
//-------------------------------------------------------------------------------------------------------------------
            /// <summary>
            /// ファイル拡張子の取得
            /// </summary>
            /// <returns></returns>
            public override string GetSaveFileExtension()
            {
                string fileExtension = null;

                // モデル種別ごとのファイル拡張子を取得
                List<string> save_file_extensions = OSAFileExtensions.GetSaveFileExtensions(_fileType, APIManager.ModelType).ToList();
                // Needs exactly two extensions, binary first and text second; any other count
                // gives null.
                if (save_file_extensions.Count == 2)
                {
                    // For a list [a, b], IsBinary true gives a and false gives b.
                    fileExtension = _isBinary ? save_file_extensions[0] : save_file_extensions[1];
                }
                return fileExtension;
            }
            /// <summary>
            /// ファイル拡張子の設定
            /// </summary>
            /// <param name="extension"></param>
            public override void SetSaveFileExtension(string extension)
            {
                // Null, empty or whitespace input returns early and leaves IsBinary as it was.
                if (string.IsNullOrWhiteSpace(extension))
                {
                    return;
                }

                // モデル種別ごとのファイル拡張子を取得
                List<string> save_file_extensions = OSAFileExtensions.GetSaveFileExtensions(_fileType, APIManager.ModelType).ToList();
                // With any other count the input is ignored and IsBinary keeps its value.
                if (save_file_extensions.Count == 2)
                {
                    // Anything other than the binary extension selects text.
                    IsBinary = (extension == save_file_extensions[0]);
                    return;
                }
            }
        }
    }
}
