/*
 * Maps a file type to the view model for the matching section of the file load dialog, creating a
 * new instance on each call.
 */
using LandaNia.Core.Interfaces.DialogInterfaces;
using LandaNia.ViewModels.FileLoadDialogViewModels.FileLoadViewModels;

namespace LandaNia.ViewModels.FileLoadDialogViewModels
{
    public class FileLoadViewModelFactory
    {
        public IFileLoadViewModel CreateFileLoadViewModel(EnumManager.FileType type)
        {
            switch (type)
            {
                case EnumManager.FileType.FILE_TRACE:
                    return new FileLoadTraceViewModel();

                case EnumManager.FileType.FILE_PROGRAM:
                    return new FileLoadProgramViewModel();

                case EnumManager.FileType.FILE_DATA:
                    // Data files have no load view model, so null is returned for them, as it is
                    // for graphics files below.
                    return null;

                case EnumManager.FileType.FILE_SETTING:
                    return new FileLoadSettingViewModel();

                case EnumManager.FileType.FILE_GRAPHICS:
                    return null;

                case EnumManager.FileType.FILE_TRACE_ALL:
                    return new FileLoadAllTraceViewModel();

                case EnumManager.FileType.FILE_LOGGING:
                    return new FileLoadLoggingViewModel();

                // FILE_ALL and any value not listed fall through to the final return, so callers
                // must handle a null result.
                case EnumManager.FileType.FILE_ALL:
                default:
                    break;
            }


            return null;
        }
    }
}
