namespace LandaNia.Core.Interfaces.ControlInterfaces
{
    /// <summary>
    /// IDropDownButtonItem
    /// </summary>
    public interface IDropDownButtonItem
    {
        /// <summary>
        /// Text
        /// </summary>
        string Text { get; set; }

        /// <summary>
        /// SvgIconResource
        /// </summary>
        string SvgIconResource { get; set; }
    }
}
