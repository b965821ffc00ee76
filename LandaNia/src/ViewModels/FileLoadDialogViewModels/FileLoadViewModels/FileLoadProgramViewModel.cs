/*
 * Backs the level data section of the load dialog. FileLoadProgramViewModel creates 64 fixed
 * ProgLoadListItem rows at construction, and SetProgramData later fills in a row's status mark and
 * name by its 1-based number. The shown code neither adds nor removes rows after construction.
 * Each row raises property-change notifications, so a bound list updates when its mark, name or
 * selection changes.
 */
using System.Collections.Generic;
using System.Windows.Input;
using LandaNia.Core.Interfaces.DialogInterfaces;
using Prism.Mvvm;

namespace LandaNia.ViewModels.FileLoadDialogViewModels.FileLoadViewModels
{
    /// <summary>
    /// ロードダイアログのレベルデータ管理クラス
    /// </summary>
    public class ProgLoadListItem : BindableBase
    {
        /// <summary>
        /// レベルデータの状態（保持・未保持）
        /// </summary>
        public string Us
        {
            get => _us;
            // SetProperty raises a change notification only when the value actually differs.
            set => SetProperty(ref _us, value);
        }
        /// <summary>
        /// Assigning this field directly bypasses the property, so no change notification is
        /// raised; the same holds for _name.
        /// </summary>
        public string _us;

        /// <summary>
        /// レベルデータの番号
        /// </summary>
        public string No { get; set; }

        /// <summary>
        /// レベルデータの名称
        /// </summary>
        public string Name
        {
            get => _name;
            set => SetProperty(ref _name, value);
        }
        public string _name;

        /// <summary>
        /// レベルデータが選択状態かどうか
        /// </summary>
        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                // Setting the same value again returns early, so no redundant change notification
                // is sent.
                if (_isSelected == value)
                {
                    return;
                }

                _isSelected = value;
                RaisePropertyChanged();
            }
        }
        private bool _isSelected;
    }

    /// <summary>
    /// ロードダイアログのViewModel(レベルデータ用)
    /// </summary>
    public class FileLoadProgramViewModel : BindableBase, IFileLoadViewModel
    {
        /// <summary>
        /// 選択されたレベルデータ
        /// </summary>
        public int SelectedLoadProgramIndex
        {
            get => _selectedLoadProgramIndex;
            set => SetProperty(ref _selectedLoadProgramIndex, value);
        }
        private int _selectedLoadProgramIndex;

        /// <summary>
        /// レベルデータのリスト
        /// </summary>
        public List<ProgLoadListItem> ProgLoadList { get; set; } = new List<ProgLoadListItem>();

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public FileLoadProgramViewModel()
        {
            // Rows are numbered 1 to 64 with two digits, so the first row reads "01". Status and
            // name start empty.
            for (int i = 1; i <= 64; i++)
            {
                ProgLoadList.Add(new ProgLoadListItem()
                {
                    Us = "",
                    No = i.ToString("00"),
                    Name = "",
                });
            }
        }

        /// <summary>
        /// 情報設定処理
        /// </summary>
        /// <param name="no">番号(1オリジン)</param>
        /// <param name="active">状態</param>
        /// <param name="label">名称</param>
        internal void SetProgramData(int no, int active, string label)
        {
            // A status of zero clears the mark; any other value, including a negative one, shows
            // "*".
            if (active == 0)
            {
                // no counts from 1, so program 1 is the first row and 64 the last.
                ProgLoadList[no - 1].Us = "";
            }
            else
            {
                ProgLoadList[no - 1].Us = "*";
            }

            // no must be between 1 and 64, otherwise the list indexer throws
            // ArgumentOutOfRangeException. The name is set whatever the status is.
            ProgLoadList[no - 1].Name = label;
        }

        #region event function

        /// <summary>
        /// リストボックスの上下端押下時に画面がマニピュレータしないように
        /// </summary>
        /// <param name="sender">送信元</param>
        /// <param name="e">マニピュレータ関連イベントArgs</param>
        private void ListBox_ManipulationBoundaryFeedback(object sender, ManipulationBoundaryFeedbackEventArgs e)
        {
            // Marking the event handled stops WPF from moving the window as feedback when a touch
            // manipulation reaches the end of the list.
            e.Handled = true;
        }

        #endregion
    }
}
