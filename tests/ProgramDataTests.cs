/*
 * Fills the first and last program slots in the load and save dialogs and checks the number,
 * marker and name each row shows.
 */
using LandaNia.ViewModels.FileLoadDialogViewModels.FileLoadViewModels;
using LandaNia.ViewModels.FileSaveDialogViewModels.FileSaveViewModels;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The program list the host fills through SetProgramData, numbered 1 to 64 in both dialogs.
    /// </summary>
    public class ProgramDataTests
    {
        [Fact]
        public void ProgramNumbersCountFromOne()
        {
            var load = new FileLoadProgramViewModel();
            var save = new FileSaveProgramViewModel();

            // The arguments are the program number, a flag where 1 shows "*" and 0 shows nothing,
            // and the name.
            load.SetProgramData(1, 1, "First");
            load.SetProgramData(64, 0, "Last");
            save.SetProgramData(64, 1, "Last");

            // Program n lands at index n − 1, with its number shown in two digits.
            Assert.Equal(("01", "*", "First"), (load.ProgLoadList[0].No, load.ProgLoadList[0].Us, load.ProgLoadList[0].Name));
            Assert.Equal(("64", "", "Last"), (load.ProgLoadList[63].No, load.ProgLoadList[63].Us, load.ProgLoadList[63].Name));
            Assert.Equal(("64", "*", "Last"), (save.ProgramList[63].No, save.ProgramList[63].Us, save.ProgramList[63].Name));
        }
    }
}
