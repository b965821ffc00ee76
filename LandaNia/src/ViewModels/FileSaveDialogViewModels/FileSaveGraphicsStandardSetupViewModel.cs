/*
 * Holds the settings for saving standard graphics as a one-hot list of three format flags, with
 * the third flag selected at start. The selected position picks the extension at the same position
 * in the list for this file type and model type. SetSaveFileExtension maps an extension back to a
 * position through SetGraphicFormat. GetGraphicFormat reports the position as an int or as a
 * GraphicFormat value, so the flags, the extension list and the enum must stay in the same order.
 */
using Prism.Mvvm;
using LandaNia.Core.Interfaces.DialogInterfaces;
using LandaNia.Models;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;

namespace LandaNia.ViewModels.FileSaveDialogViewModels
{
    namespace FileSaveSetupViewModels
    {
        /// <summary>
        /// グラフィックスタンダードファイル保存用ViewModel
        /// </summary>
        public class FileSaveGraphicsStandardSetupViewModel : FileSaveSetupBase
        {
            /// <summary>
            /// SetGraphicFormat leaves exactly one entry true. The collection is public, though, so
            /// the readers below also handle none or several entries being true.
            /// </summary>
            ObservableCollection<bool> _formatSelection = new ObservableCollection<bool>() { false, false, true };
            //フォーマット選択
            public ObservableCollection<bool> FormatSelection
            {
                get
                {
                    return _formatSelection;
                }
                set
                {
                    SetProperty(ref _formatSelection, value);
                }
            }
//-------------------------------------------------------------------------------------------------------------------
            /// <summary>
            /// コンストラクタ
            /// </summary>
            public FileSaveGraphicsStandardSetupViewModel()
            {
                // This file type picks the extension list, which is separate from the list used
                // for FILE_GRAPHICS.
                _fileType = EnumManager.FileType.FILE_GRAPHICS_STANDARD;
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
                // IndexOf returns the first position that is true.
                int index = FormatSelection.IndexOf(true);
                // If the selected position lies past the end of the extension list, the method
                // returns null; e.g. with two extensions and the third flag set, 2 is not less
                // than 2.
                if (save_file_extensions.Count > index)
                {
                    fileExtension = save_file_extensions[index];
                }
                return fileExtension;
            }
            /// <summary>
            /// ファイル拡張子の設定
            /// </summary>
            /// <param name="extension"></param>
            public override void SetSaveFileExtension(string extension)
            {
                // A blank or null extension leaves the selection as it is.
                if (string.IsNullOrWhiteSpace(extension))
                {
                    return;
                }

                // モデル種別ごとのファイル拡張子を取得
                List<string> save_file_extensions = OSAFileExtensions.GetSaveFileExtensions(_fileType, APIManager.ModelType).ToList();
                // i holds the count and j walks the list. The first matching position wins, and an
                // extension that matches nothing changes nothing.
                for(int i=save_file_extensions.Count, j=0; j<i; ++j)
                {
                    if(save_file_extensions[j] == extension)
                    {
                        // SetGraphicFormat may still reject this position if it lies beyond the
                        // flags or is not a defined GraphicFormat value.
                        SetGraphicFormat(j);
                        return;
                    }
                }
            }
//-------------------------------------------------------------------------------------------------------------------
            /// <summary>
            /// 選択中のフォーマットを取得する
            /// </summary>
            /// <returns></returns>
            internal int GetGraphicFormat()
            {
                // Gives -1 when no flag is set. If several flags are set, the last true position
                // wins, because the loop runs to the end.
                int format = -1;
                //選択値取得
                for (int i = 0; i < FormatSelection.Count; ++i)
                {
                    if (FormatSelection[i] == true)
                    {
                        format = i;
                    }
                }
                return format;
            }
            /// <summary>
            /// 選択中のフォーマットを取得する
            /// </summary>
            /// <returns></returns>
            internal void GetGraphicFormat(out EnumManager.GraphicFormat graphicFormat)
            {
                // Enum.ToObject does not check that the value is defined, so -1 yields a
                // GraphicFormat holding -1.
                graphicFormat = (EnumManager.GraphicFormat)System.Enum.ToObject(typeof(EnumManager.GraphicFormat), GetGraphicFormat());
            }
            /// <summary>
            /// フォーマット選択を設定する
            /// </summary>
            /// <param name="graphicFormat"></param>
            internal void SetGraphicFormat(int graphicFormat)
            {
                int count = _formatSelection.Count;
                // Only 0 to 2 pass with three flags; any other value returns early and keeps the
                // old selection.
                if(graphicFormat<0 || graphicFormat>(count-1))
                {
                    return;
                }
                // The position must also be a defined GraphicFormat value, so flag positions and
                // enum values must line up.
                if (!System.Enum.IsDefined(typeof(EnumManager.GraphicFormat), graphicFormat))
                {
                    //未定義
                    return;
                }
                // Clearing all flags before setting one keeps exactly one flag true. Each indexer
                // write raises a collection change for the view.
                for (int i = 0; i < count; ++i)
                {
                    FormatSelection[i] = false;
                }
                FormatSelection[graphicFormat] = true;
            }
        }
    }
}
