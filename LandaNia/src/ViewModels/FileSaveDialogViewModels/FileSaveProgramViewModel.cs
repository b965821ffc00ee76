/*
 * Lists the 64 numbered program slots offered when saving programs. Each slot is a ProgramListItem
 * with a used mark, a two-digit number and a name. The constructor fills every slot empty, and
 * SetProgramData later fills one slot by its program number. SelectedSaveProgramIndex holds the
 * selected combo-box position.
 */
using System.Collections.Generic;
using System.Windows.Controls;
using Prism.Mvvm;
using LandaNia.Core.Interfaces.DialogInterfaces;

namespace LandaNia.ViewModels.FileSaveDialogViewModels
{
    namespace FileSaveViewModels
    {
        // プログラム情報クラス
        public class ProgramListItem : BindableBase
        {
            /// <summary>
            /// These fields are public, and writing them directly bypasses SetProperty, so bound
            /// views are not notified; set Us and Name instead.
            /// </summary>
            public string _us;
            public string _name;
            // Used
            public string Us
            {
                get { return _us; }
                // Like Name and IsSelected, notifies bound views only when the value changes. No
                // has a plain auto-property, so a later change to it is not announced.
                set { SetProperty(ref _us, value); }
            }
            // No
            public string No { get; set; }
            // Name
            public string Name
            {
                get { return _name; }
                set { SetProperty(ref _name, value); }
            }
            // IsSelected
            bool _isSelected;
            public bool IsSelected
            {
                get { return _isSelected; }
                set { SetProperty(ref _isSelected, value); }
            }
        }

        /// <summary>
        /// プログラムファイル保存用ViewModel
        /// </summary>
        public class FileSaveProgramViewModel : BindableBase, IFileSaveViewModel
        {
            // コンボボックス選択値
            int _selectedSaveProgramIndex;
            /// <summary>
            /// Starts at 0, the first slot; nothing here ties it to the length of the list.
            /// </summary>
            public int SelectedSaveProgramIndex
            {
                get { return _selectedSaveProgramIndex; }
                set { SetProperty(ref _selectedSaveProgramIndex, value); }
            }
            // プログラム情報
            public List<ProgramListItem> ProgramList { get; set; } = new List<ProgramListItem>();
//-------------------------------------------------------------------------------------------------------------------
            /// <summary>
            /// コンストラクタ
            /// </summary>
            public FileSaveProgramViewModel()
            {
                // Builds 64 empty slots numbered "01" to "64", so list index no-1 holds the program
                // numbered no.
                for(int i=1; i<65; ++i)
                {
                    // Us starts empty, the same mark SetProgramData gives an inactive program.
                    // ProgramList is a plain List, so each item notifies of its own changes, but
                    // adding or removing items does not.
                    ProgramList.Add(new ProgramListItem { Us = "", No = i.ToString("00"), Name = "" });
                }
            }
//-------------------------------------------------------------------------------------------------------------------
            /// <summary>
            /// プログラムデータの設定
            /// </summary>
            /// <param name="no">プログラム番号</param>
            /// <param name="active">アクティブ</param>
            /// <param name="label">ラベル</param>
            internal void SetProgramData(int no, int active, string label)
            {
                // no must be between 1 and 64, otherwise the list indexer throws
                // ArgumentOutOfRangeException. Only 0 counts as inactive, and any other value,
                // negative ones included, marks the slot used. E.g. SetProgramData(3, 2, "A") sets
                // the item at index 2 (No "03") to Us "*" and Name "A".
                if (active == 0)
                {
                    ProgramList[no - 1].Us = "";
                }else
                {
                    ProgramList[no - 1].Us = "*";
                }
                // The program number no counts from 1, as in the load dialog.
                ProgramList[no - 1].Name = label;
            }
        }
    }
}
