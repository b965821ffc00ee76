namespace LandaNia.Core.Interfaces.DialogInterfaces
{
    using LandaNia.Models;

    /// <summary>
    /// Contract for the main file dialog view: showing, closing and activating it, ending the
    /// filer, and passing in the host window handle as an int, the version text, the measurement
    /// area and the model number.
    /// </summary>
    public interface IFileDialogCommonMainView
    {
        /// <summary>
        /// ShowFileDialog
        /// </summary>
        void ShowFileDialog();

        /// <summary>
        /// CloseFileDialog
        /// </summary>
        void CloseFileDialog();

        /// <summary>
        /// ActivateDialog
        /// </summary>
        void ActivateDialog();

        /// <summary>
        /// TerminateFiler
        /// </summary>
        void TerminateFiler();

        /// <summary>
        /// SetWindowHandle
        /// </summary>
        /// <param name="handle"></param>
        void SetWindowHandle(int handle);


        /// <summary>
        /// FileDialogViewModel
        /// </summary>
        IFileDialogCommonViewModel FileDialogViewModel { get; }

        /// <summary>
        /// IsCurrentVisible
        /// </summary>
        /// <returns></returns>
        bool IsCurrentVisible();

        /// <summary>
        /// SetVersion
        /// </summary>
        /// <param name="version"></param>
        void SetVersion(string version);

        /// <summary>
        /// SetMeasArea
        /// </summary>
        void SetMeasArea(MeasInfo measArea);

        /// <summary>
        /// SetModelParam
        /// </summary>
        /// <param name="model"></param>
        void SetModelParam(int model);
    }
}
