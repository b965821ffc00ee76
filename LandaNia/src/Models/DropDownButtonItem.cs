using LandaNia.Core.Interfaces.ControlInterfaces;

namespace LandaNia.Models
{
    /// <summary>
    /// ドロップダウンボタンクラス
    /// </summary>
    public class DropDownButtonItem : IDropDownButtonItem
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
            // Without an item template the drop-down shows this value, so a null Text leaves the
            // entry blank.
            return Text;
        }
    }
}
