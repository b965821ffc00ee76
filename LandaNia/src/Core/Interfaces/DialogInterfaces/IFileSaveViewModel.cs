namespace LandaNia.Core.Interfaces.DialogInterfaces
{
    /// <summary>
    /// A save type's view model, presented in the save dialog while its type is chosen.
    /// </summary>
    public interface IFileSaveViewModel
    {
    }
}
