namespace LandaNia.Core.Interfaces
{
    /// <summary>
    /// ILanguageChangeable
    /// </summary>
    public interface ILanguageChangeable
    {
        /// <summary>
        /// SetLanguage
        /// </summary>
        /// <param name="language"></param>
        void SetLanguage(int language);
    }
}
