namespace LandaNia.Core.Interfaces
{
    using System;

    /// <summary>
    /// IImageData
    /// </summary>
    public interface IImageData
    {
        /// <summary>
        /// ImageUri
        /// </summary>
        Uri ImageUri { get; set; }

        /// <summary>
        /// Name
        /// </summary>
        string Name { get; set; }
    }
}
