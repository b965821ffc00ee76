/*
 * Holds the fixed description of one file type: the extensions shown for it, the extensions each
 * model type saves with, its display text, the save-file start string and two icon resources.
 * Every value comes in through the constructor and every setter is private, so an instance never
 * changes after it is built. The lookup helpers in OSAFileExtensions read these fields by
 * FileType.
 */
#region using

using System.Collections.Generic;
using LandaNia.Core.Interfaces;

#endregion // using

namespace LandaNia.Models
{
    public class FileExtensionTable
    {
        public EnumManager.FileType FileType { get; private set; }
        public IEnumerable<string> DisplayFileExtensions { get; private set; }
        /// <summary>
        /// Keyed by model type; GetSaveFileExtensions returns an empty list when a model type has
        /// no entry here.
        /// </summary>
        public Dictionary<EnumManager.ModelType, IEnumerable<string>> SaveFileExtensions { get; private set; }
        public string DisplayString { get; private set; }
        public string SaveFileStart { get; private set; }

        public string SVGIconResource { get; private set; }
        public string SVGIconResourceWithFilter { get; private set; }

        public FileExtensionTable(EnumManager.FileType type,
                                    IEnumerable<string> displayFileExtensions,
                                    Dictionary<EnumManager.ModelType, IEnumerable<string>> savefileExtensions,
                                    string displayString,
                                    string savefileStart, string svgIcon, string svgIconWithFilter)
        {
            this.FileType = type;
            this.DisplayFileExtensions = displayFileExtensions;
            this.SaveFileExtensions = savefileExtensions;
            this.DisplayString = displayString;
            this.SaveFileStart = savefileStart;
            this.SVGIconResource = svgIcon;
            this.SVGIconResourceWithFilter = svgIconWithFilter;
        }
    }
}
