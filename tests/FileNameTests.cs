/*
 * Checks the validation the file-name dialog runs when InputString changes, and the extension the
 * trace save setup picks. Errors are read back through GetErrors for InputString and through
 * HasErrors, which must agree.
 */
using System.IO;
using System.Linq;
using LandaNia;
using LandaNia.Core.ViewModels;
using LandaNia.ViewModels.FileSaveDialogViewModels.FileSaveSetupViewModels;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The names the dialogs ask for: a new folder or a new name in the file-name dialog, and the
    /// extension a trace is saved with.
    /// </summary>
    public class FileNameTests
    {
        [Theory]
        [InlineData("", "Please input a name.")]
        [InlineData("a|b", "The file name contains characters that cannot be used.")]
        [InlineData("Taken", "The name is already in use.")]
        [InlineData("Free", null)]
        public void NewFolderNamesFollowTheRules(string name, string error)
        {
            using var folder = new TempFolder();
            Directory.CreateDirectory(Path.Combine(folder.Path, "Taken"));
            // An empty current name and true put the dialog in new-folder mode, as the length test
            // does for its folder dialog.
            var dialog = new SetFileNameDialogViewModel(folder.Path, "", true);

            // Setting InputString alone triggers validation; no separate call is made.
            dialog.InputString = name;

            // With no error the null-conditional must give null to match the last case; otherwise
            // exactly one message is expected.
            Assert.Equal(error, dialog.GetErrors("InputString")?.Cast<string>().Single());
            Assert.Equal(error != null, dialog.HasErrors);
        }

        [Fact]
        public void NamesAreLimitedToTheirMaximumLength()
        {
            using var folder = new TempFolder();
            var file = new SetFileNameDialogViewModel(folder.Path, "Trace0001.csv", false);
            var directory = new SetFileNameDialogViewModel(folder.Path, "", true);

            // 52 and 56 are the longest names allowed, so one more character is the first rejected
            // input.
            file.InputString = new string('a', 52);
            directory.InputString = new string('a', 56);
            Assert.False(file.HasErrors || directory.HasErrors);

            file.InputString = new string('a', 53);
            directory.InputString = new string('a', 57);
            Assert.Equal("The file name cannot be longer than 52 characters.", file.GetErrors("InputString").Cast<string>().Single());
            Assert.Equal("Folder names cannot be longer than 56 characters.", directory.GetErrors("InputString").Cast<string>().Single());
        }

        [Fact]
        public void RenamingKeepsTheExtensionAndMayKeepTheOwnName()
        {
            using var folder = new TempFolder();
            folder.Write("Trace0001.csv", "");
            // With a current name the dialog edits only the base name, and keeping Trace0001 is
            // not a duplicate even though Trace0001.csv exists.
            var dialog = new SetFileNameDialogViewModel(folder.Path, "Trace0001.csv", false);

            dialog.InputString = "Trace0001";

            Assert.Equal(".csv", dialog.Ext);
            Assert.False(dialog.HasErrors);
        }

        [Fact]
        public void TracesAreSavedBinaryOrAsText()
        {
            // A binary trace saves as .dat; choosing .csv turns IsBinary off, so the flag and the
            // extension stay in step.
            var setup = new FileSaveTraceSetupViewModel { IsBinary = true };
            Assert.Equal(".dat", setup.GetSaveFileExtension());

            setup.SetSaveFileExtension(".csv");
            Assert.False(setup.IsBinary);
            Assert.Equal(".csv", setup.GetSaveFileExtension());
        }
    }
}
