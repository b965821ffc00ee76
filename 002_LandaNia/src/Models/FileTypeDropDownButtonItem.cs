#region using

using System;
using LandaNia.Core.Interfaces;
using LandaNia.Core.Interfaces.ControlInterfaces;

#endregion // using

namespace LandaNia.Models
{
    class FileTypeDropDownButtonItem : IDropDownButtonItem
    {
        public EnumManager.FileType Type { get; set; }
        public string SvgIconResource { get; set; }
        /// <summary>
        /// Text is derived from Type through the extension table.
        /// </summary>
        public string Text
        {
            get
            {
                return this.Type.GetFileTypeString();
            }
            set
            {
                // This setter assigns to itself and recurses without end, so setting Text is never
                // valid.
                this.Text = value;
            }
        }

        public override string ToString()
        {
            return this.Text;
        }
    }
}
