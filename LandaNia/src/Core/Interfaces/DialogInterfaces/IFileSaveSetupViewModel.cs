/*
 * Exposes the save file's extension and its first string through getters, with a setter only for
 * the extension.
 */
namespace LandaNia.Core.Interfaces.DialogInterfaces
{
    public interface IFileSaveSetupViewModel
    {
        string GetSaveFileExtension();
        string GetSaveFileFirstString();
        void SetSaveFileExtension([System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0060:Remove unused parameter", Justification = "<保留中>")] string extension);
    }
}
