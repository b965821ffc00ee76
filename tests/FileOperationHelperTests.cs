/*
 * Runs create, rename and delete against a temporary folder in one sequence, and each step depends
 * on the entries the earlier steps left. Every call reports Success or FAILURE instead of
 * throwing, and at the end the folder must be empty.
 */
using System.IO;
using System.Threading.Tasks;
using LandaNia.Core.Helpers;
using Xunit;
using Result = LandaNia.Core.Helpers.FileOperationHelper.FileOperationResult;

namespace Tests
{
    public class FileOperationHelperTests
    {
        [Fact]
        public async Task CreatesRenamesAndDeletesOnDiskAndRefusesWhatCannotBeDone()
        {
            using var folder = new TempFolder();
            folder.Write("a.csv", "x");
            folder.Write("b.csv", "y");

            Assert.Equal(Result.Success, await FileOperationHelper.CreateDirectory(folder.Path, "sub"));
            // Creating a folder that already exists fails.
            Assert.Equal(Result.FAILURE, await FileOperationHelper.CreateDirectory(folder.Path, "sub"));
            // Renaming onto an existing name fails and leaves the source's content untouched.
            Assert.Equal(Result.FAILURE, await FileOperationHelper.Rename(folder.Path, "a.csv", "b.csv", false));
            Assert.Equal("x", File.ReadAllText(Path.Combine(folder.Path, "a.csv")));
            Assert.Equal(Result.Success, await FileOperationHelper.Rename(folder.Path, "a.csv", "c.csv", false));
            // Renaming a folder to its own name succeeds.
            Assert.Equal(Result.Success, await FileOperationHelper.Rename(folder.Path, "sub", "sub", true));
            Assert.Equal(Result.Success, await FileOperationHelper.Rename(folder.Path, "sub", "sub2", true));
            Assert.True(FileOperationHelper.CheckFileItemExist(folder.Path, "c.csv", false));
            Assert.True(FileOperationHelper.CheckFileItemExist(folder.Path, "sub2", true));
            Assert.False(FileOperationHelper.CheckFileItemExist(folder.Path, "sub", true));

            // a.csv was renamed to c.csv, so deleting it fails.
            Assert.Equal(Result.FAILURE, await FileOperationHelper.DeleteFileItem(Path.Combine(folder.Path, "a.csv"), false));
            Assert.Equal(Result.Success, await FileOperationHelper.DeleteFileItem(Path.Combine(folder.Path, "b.csv"), false));
            Assert.Equal(Result.Success, await FileOperationHelper.DeleteFileItem(Path.Combine(folder.Path, "c.csv"), false));
            // true marks the entry as a folder rather than a file.
            Assert.Equal(Result.Success, await FileOperationHelper.DeleteFileItem(Path.Combine(folder.Path, "sub2"), true));
            Assert.Empty(Directory.GetFileSystemEntries(folder.Path));
        }
    }
}
