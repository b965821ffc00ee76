namespace LandaNia.Core.Interfaces.DialogInterfaces
{
    /// <summary>
    /// A load type's view model, presented in the load dialog while its type is chosen.
    /// </summary>
    public interface IFileLoadViewModel
    {
    }
}
