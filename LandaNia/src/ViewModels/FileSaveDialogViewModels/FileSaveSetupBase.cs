/*
 * Base for the save-setup view models. Each subclass sets _fileType in its constructor, and these
 * methods use that type to look up the default extension, together with the current model type,
 * and the file's leading string. Subclasses with a format choice override both extension methods.
 * The base setter does nothing, so other subclasses ignore any extension passed to them.
 */
using Prism.Mvvm;
using LandaNia.Core.Interfaces.DialogInterfaces;
using LandaNia.Models;
using System.Linq;

namespace LandaNia.ViewModels.FileSaveDialogViewModels
{
    namespace FileSaveSetupViewModels
    {
        /// <summary>
        /// ファイル保存設定ViewModelの基底クラス
        /// </summary>
        public abstract class FileSaveSetupBase : BindableBase, IFileSaveSetupViewModel
        {
            /// <summary>
            /// ファイル種別
            /// </summary>
            protected EnumManager.FileType _fileType;

            /// <summary>
            /// ファイル拡張子の取得
            /// </summary>
            /// <returns></returns>
            public virtual string GetSaveFileExtension()
            {
                // モデル種別ごとのファイル拡張子を取得
                string fileExtension = OSAFileExtensions.GetSaveFileExtensions(_fileType, APIManager.ModelType).FirstOrDefault();
                // FirstOrDefault returns the first extension listed, or null when the list is
                // empty.
                return fileExtension;
            }
            /// <summary>
            /// ファイルの先頭文字列の取得
            /// </summary>
            /// <returns></returns>
            public virtual string GetSaveFileFirstString()
            {
                // ファイル種別ごとの先頭文字列を取得
                string first_string = OSAFileExtensions.GetSaveFileFirstString(_fileType);
                // The leading string depends only on the file type, not on the model type.
                return first_string;
            }
            /// <summary>
            /// ファイル拡張子の設定
            /// </summary>
            /// <param name="extension"></param>
            public virtual void SetSaveFileExtension(string extension)
            {
                // 継承先で実装する
            }
        }
    }
}
