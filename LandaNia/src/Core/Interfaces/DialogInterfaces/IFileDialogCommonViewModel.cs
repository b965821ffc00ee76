/*
 * Declares the contract for a file dialog view model. It raises NotifyMessage to report messages,
 * can be shown and hidden, and exposes get/set pairs for folder, drive, view type and sort. It
 * also has refresh calls for the drive list, the file list and the plot text color, and it
 * inherits language switching from ILanguageChangeable.
 */
using System;

namespace LandaNia.Core.Interfaces.DialogInterfaces
{
    public interface IFileDialogCommonViewModel : ILanguageChangeable
    {
        event EventHandler<NotifyMessageEventArgs> NotifyMessage;
        
        string DialogTitle { get; }
        void ShowDialog();
        void HideDialog();
        string GetFileName(int bufferSize);
        string GetFileName();
        void GetFileName(out bool isDir, out string fileName);
        string GetFolder();
        void SetFolder(string folderName);
        string GetDrive();
        void SetDrive(string driveName);
        string GetFolder(int bufferSize);
        string GetDrive(int bufferSize);
        int GetViewType();
        void SetViewType(int viewType);
        int GetSort();
        void SetSort(int sort);
        void UpdateDrives();
        /// <summary>
        /// When a call through this interface omits the argument, the compiler passes the default
        /// declared here, so the scroll viewer reset flag is true.
        /// </summary>
        void UpdateFileList(bool isNeedScrollViewerReset = true);
        void UpdatePlotModelTextColor();
        void SetSelectedFile(string fileName);
    }
}
