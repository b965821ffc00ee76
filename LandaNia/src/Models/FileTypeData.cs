/*
 * Pairs an image URI with a file type, keeping a name derived from that type when constructed.
 */
using LandaNia.Core.Interfaces;
using System;

namespace LandaNia.Models
{
    public class FileTypeData : IFileData
    {
        public FileTypeData(Uri imageUri, EnumManager.FileType fileType)
        {
            this.ImageUri = imageUri;
            this.FileType = fileType;
            this.Name = EnumManager.GetFileTypeString(fileType);
        }

        public Uri ImageUri { get; private set; }

        /// <summary>
        /// Stored as object, so readers must cast back to EnumManager.FileType.
        /// </summary>
        public object FileType { get; private set; }

        public string Name { get; private set; }
    }
}
