namespace LandaNia.Core.Interfaces
{
    using System.Collections.Generic;
    using System.IO;

    /// <summary>
    /// IFiler
    /// </summary>
    public interface IFiler
    {
        /// <summary>
        /// CurrentDir
        /// </summary>
        string CurrentDir { get; }

        /// <summary>
        /// ParentDir
        /// </summary>
        string ParentDir { get; }

        /// <summary>
        /// RootDir
        /// </summary>
        string RootDir { get; }

        /// <summary>
        /// StorageList
        /// </summary>
        List<IImageData> StorageList { get; }

        /// <summary>
        /// FileList
        /// </summary>
        List<FileInfo> FileList { get; }

        /// <summary>
        /// FileTypeList
        /// </summary>
        List<IFileData> FileTypeList { get; }

        /// <summary>
        /// UpdateStorageList
        /// </summary>
        void UpdateStorageList();

        /// <summary>
        /// UpdateFileTypeList
        /// </summary>
        void UpdateFileTypeList();

        /// <summary>
        /// UpdateFileList
        /// </summary>
        void UpdateFileList();

        /// <summary>
        /// ChangeDirectory
        /// </summary>
        /// <param name="path"></param>
        void ChangeDirectory(string path);

        /// <summary>
        /// UpDir
        /// </summary>
        void UpDir();

        /// <summary>
        /// MakeFolder
        /// </summary>
        /// <param name="folderName"></param>
        void MakeFolder(string folderName);
    }
}
