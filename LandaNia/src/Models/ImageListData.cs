/*
 * Holds an image's URI and display name as an IImageData. The constructor sets both, and both stay
 * writable afterwards.
 */
using LandaNia.Core.Interfaces;
using System;

namespace LandaNia.Models
{
    public class ImageListData : IImageData
    {
        public Uri ImageUri { get; set; }
        public string Name { get; set; }
        public ImageListData(Uri imageUri, string name)
        {
            this.ImageUri = imageUri;
            this.Name = name;
        }
    }
}
