using LandaNia.Core.Interfaces.ControlInterfaces;

namespace LandaNia.Models
{
    /// <summary>
    /// 読み込みファイルパスコンボボックスクラス
    /// </summary>
    public class ComboBoxButtonItem : IDropDownButtonItem
    {
        /// <summary>
        /// 表示する名称
        /// </summary>
        public string Text { get; set; }

        /// <summary>
        /// アイコンへのパス
        /// </summary>
        public string SvgIconResource { get; set; }

        /// <summary>
        /// プルダウンに表示される名称
        /// </summary>
        /// <returns>プルダウンに表示される名称</returns>
        public override string ToString()
        {
            // The combo box shows Text when no item template is set; a null Text leaves the entry
            // blank.
            return Text;
        }
    }
}
