/*
 * Declares access to the selected trace, the selected program and the file type. It also fills
 * per-index data: a TraceModel for each trace, and an active flag and label for each program
 * number.
 */
using LandaNia.Models;

namespace LandaNia.Core.Interfaces.DialogInterfaces
{
    public interface IFileSaveLoadDialogViewModel
    {
        int GetSelectedTrace();
        void SetSelectedTrace(int trace);
        EnumManager.FileType GetFileType();
        void SetFileType(int fileType);
        void SetTraceData(int trace, TraceModel traceModel);
        void AddItemType(int itemType);
        int GetSelectedProgram();
        void SetSelectedProgram(int no);
        void SetProgramData(int no, int active, string label);
    }
}
