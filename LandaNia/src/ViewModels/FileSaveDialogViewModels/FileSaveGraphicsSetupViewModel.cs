/*
 * Holds the graphics save settings as a one-hot list of three flags, one per graphic format, with
 * the third flag selected at start. GetSaveFileExtension maps the selected position to the same
 * position in the extension list for this file type and model type. SetSaveFileExtension maps an
 * extension back to a position and selects it through SetGraphicFormat. GetGraphicFormat reports
 * the selected position as an int or as a GraphicFormat value, so the flag order must match both
 * the extension list and the enum values.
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
        /// グラフィックファイル保存用ViewModel
        /// </summary>
        public class FileSaveGraphicsSetupViewModel : FileSaveSetupBase
        {
            /// <summary>
            /// SetGraphicFormat leaves exactly one entry true. The collection is public, though, so
            /// the readers below also cope with none or several entries being true.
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
            public FileSaveGraphicsSetupViewModel()
            {
                // This file type selects the extension list that the format positions index into.
                _fileType = EnumManager.FileType.FILE_GRAPHICS;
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
                // returns null; e.g. with two extensions and the third flag set, index 2 is not
                // less than the count of 2.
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
                // A null, empty or whitespace-only extension leaves the selection unchanged.
                if (string.IsNullOrWhiteSpace(extension))
                {
                    return;
                }

                // モデル種別ごとのファイル拡張子を取得
                List<string> save_file_extensions = OSAFileExtensions.GetSaveFileExtensions(_fileType, APIManager.ModelType).ToList();
                // The loop keeps the count in i and walks j. The first match wins, so if an
                // extension is listed twice, the lower position is selected. An extension that
                // matches no entry leaves the selection unchanged.
                for(int i=save_file_extensions.Count, j=0; j<i; ++j)
                {
                    if(save_file_extensions[j] == extension)
                    {
                        // SetGraphicFormat still rejects positions beyond the three flags or not
                        // defined in GraphicFormat, so even a match can leave the selection
                        // unchanged.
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
                // Returns -1 when no flag is set. The loop does not stop at the first match, so if
                // several flags are set the last one wins, whereas IndexOf in GetSaveFileExtension
                // takes the first.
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
                // Enum.ToObject converts the number without checking that it is defined, so -1
                // comes back as a GraphicFormat holding -1.
                graphicFormat = (EnumManager.GraphicFormat)System.Enum.ToObject(typeof(EnumManager.GraphicFormat), GetGraphicFormat());
            }
            /// <summary>
            /// フォーマット選択を設定する
            /// </summary>
            /// <param name="graphicFormat"></param>
            internal void SetGraphicFormat(int graphicFormat)
            {
                int count = _formatSelection.Count;
                // With three flags only 0 to 2 pass this check; a rejected value leaves the
                // current selection untouched.
                if(graphicFormat<0 || graphicFormat>(count-1))
                {
                    return;
                }
                // The position must also be a defined GraphicFormat value, which ties flag
                // positions to enum values.
                if (!System.Enum.IsDefined(typeof(EnumManager.GraphicFormat), graphicFormat))
                {
                    //未定義
                    return;
                }
                // Clearing every flag before setting one keeps exactly one flag true. Each indexer
                // assignment raises a collection Replace event for bound controls.
                for (int i = 0; i < count; ++i)
                {
                    FormatSelection[i] = false;
                }
                FormatSelection[graphicFormat] = true;
            }
        }
    }
}
