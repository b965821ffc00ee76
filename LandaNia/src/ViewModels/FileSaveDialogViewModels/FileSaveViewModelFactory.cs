/*
 * Maps a file type to a fresh view model for saving that type, or to its matching setup view
 * model. Both methods handle the same ten concrete types and return a new instance on each call.
 * FILE_ALL and any type not listed return null, so callers must handle a null result. A type added
 * to one switch needs the matching case in the other, or only one of the pair will exist for it.
 */
using LandaNia.Core.Interfaces.DialogInterfaces;
using LandaNia.ViewModels.FileSaveDialogViewModels.FileSaveViewModels;
using LandaNia.ViewModels.FileSaveDialogViewModels.FileSaveSetupViewModels;

namespace LandaNia.ViewModels.FileSaveDialogViewModels
{
    public class FileSaveViewModelFactory
    {
        /// <summary>
        /// For example, FILE_ZIP yields a new FileSaveZipViewModel. Every case returns directly, so
        /// no type falls through to another.
        /// </summary>
        public IFileSaveViewModel CreateFileSaveViewModel(EnumManager.FileType type)
        {
            switch (type)
            {
                case EnumManager.FileType.FILE_TRACE:
                    return new FileSaveTraceViewModel();                    
                case EnumManager.FileType.FILE_PROGRAM:
                    return new FileSaveProgramViewModel();                    
                case EnumManager.FileType.FILE_DATA:
                    return new FileSaveDataViewModel();                    
                case EnumManager.FileType.FILE_SETTING:
                    return new FileSaveSettingViewModel();                    
                case EnumManager.FileType.FILE_GRAPHICS:
                    return new FileSaveGraphicsViewModel();                    
                case EnumManager.FileType.FILE_TRACE_ALL:
                    return new FileSaveAllTraceViewModel();                    
                case EnumManager.FileType.FILE_ZIP:
                    return new FileSaveZipViewModel();                
                case EnumManager.FileType.FILE_GRAPHICS_STANDARD:
                    return new FileSaveGraphicsStandardViewModel();                
                case EnumManager.FileType.FILE_ANALYSIS_DATA:
                    return new FileSaveAnalysisDataViewModel();                
                case EnumManager.FileType.FILE_ALL:
                    // FILE_ALL is listed only to state its result plainly: it has no save view
                    // model, the same as an unknown value.
                    return null;
                case EnumManager.FileType.FILE_LOGGING:
                    return new FileSaveLoggingViewModel();
                default:
                    return null;
            }
        }
        /// <summary>
        /// Mirrors CreateFileSaveViewModel case for case, returning the setup view model for each
        /// type and null for FILE_ALL or unknown values.
        /// </summary>
        public IFileSaveSetupViewModel CreateFileSaveSetupViewModel(EnumManager.FileType type)
        {
            switch (type)
            {
                case EnumManager.FileType.FILE_TRACE:
                    return new FileSaveTraceSetupViewModel();
                case EnumManager.FileType.FILE_PROGRAM:
                    return new FileSaveProgramSetupViewModel();
                case EnumManager.FileType.FILE_DATA:
                    return new FileSaveDataSetupViewModel();
                case EnumManager.FileType.FILE_SETTING:
                    return new FileSaveSettingSetupViewModel();
                case EnumManager.FileType.FILE_GRAPHICS:
                    return new FileSaveGraphicsSetupViewModel();
                case EnumManager.FileType.FILE_TRACE_ALL:
                    return new FileSaveAllTraceSetupViewModel();
                case EnumManager.FileType.FILE_ZIP:
                    return new FileSaveZipSetupViewModel();
                case EnumManager.FileType.FILE_GRAPHICS_STANDARD:
                    return new FileSaveGraphicsStandardSetupViewModel();
                case EnumManager.FileType.FILE_ANALYSIS_DATA:
                    return new FileSaveAnalysisDataSetupViewModel();
                case EnumManager.FileType.FILE_LOGGING:
                    return new FileSaveLoggingSetupViewModel();
                case EnumManager.FileType.FILE_ALL:
                    return null;
                default:
                    return null;
            }
        }
    }
}
