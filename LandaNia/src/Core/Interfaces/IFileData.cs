namespace LandaNia.Core.Interfaces
{
    using System;

    /// <summary>
    /// IFileData
    /// </summary>
    public interface IFileData
    {
        /// <summary>
        /// ImageUri
        /// </summary>
        Uri ImageUri { get; }

        /// <summary>
        /// FileType
        /// </summary>
        object FileType { get; }

        /// <summary>
        /// Name
        /// </summary>
        string Name { get; }
    }
}
