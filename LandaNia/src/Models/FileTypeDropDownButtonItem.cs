/*
 * Drop-down entry for choosing a file type, whose text always comes from the type table through
 * GetFileTypeString.
 */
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
        public string Text
        {
            get
            {
                return this.Type.GetFileTypeString();
            }
            set
            {
                // The text follows Type, so setting it has no effect.
            }
        }

        /// <summary>
        /// Returns Text, so the item shows its type name wherever it is turned into a string.
        /// </summary>
        public override string ToString()
        {
            return this.Text;
        }
    }
}
