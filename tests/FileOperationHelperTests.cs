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
        public async Task CreatesRenamesFindsAndDeletesFilesAndFolders()
        {
            using var folder = new TempFolder();
            folder.Write("a.csv", "x");

            Assert.Equal(Result.SUCCESS, await FileOperationHelper.CreateDirectory(folder.Path, "sub"));
            Assert.True(FileOperationHelper.CheckFileItemExist(folder.Path, "sub", true));
            Assert.Equal(Result.RESULT_OK, await FileOperationHelper.Rename(folder.Path, "a.csv", "b.csv", false));
            Assert.Equal(Result.NO_ERROR, await FileOperationHelper.Rename(folder.Path, "sub", "sub2", true));
            Assert.False(FileOperationHelper.CheckFileItemExist(folder.Path, "a.csv", false));
            Assert.True(FileOperationHelper.CheckFileItemExist(folder.Path, "b.csv", false));
            Assert.True(FileOperationHelper.CheckFileItemExist(folder.Path, "sub2", true));

            Assert.Equal(Result.Success, await FileOperationHelper.DeleteFileItem(Path.Combine(folder.Path, "b.csv"), false));
            Assert.Equal(Result.Success, await FileOperationHelper.DeleteFileItem(Path.Combine(folder.Path, "sub2"), true));
            Assert.Empty(Directory.GetFileSystemEntries(folder.Path));
        }

        [Fact]
        public async Task RefusesExistingTargetsAndMissingSources()
        {
            using var folder = new TempFolder();
            folder.Write("a.csv", "x");
            folder.Write("b.csv", "y");
            Directory.CreateDirectory(Path.Combine(folder.Path, "sub"));

            Assert.Equal(Result.FAILURE, await FileOperationHelper.CreateDirectory(folder.Path, "sub"));
            Assert.Equal(Result.FAILURE, await FileOperationHelper.Rename(folder.Path, "a.csv", "b.csv", false));
            Assert.Equal(Result.FAILURE, await FileOperationHelper.DeleteFileItem(Path.Combine(folder.Path, "none.csv"), false));
            Assert.Equal("x", File.ReadAllText(Path.Combine(folder.Path, "a.csv")));
            Assert.Equal("y", File.ReadAllText(Path.Combine(folder.Path, "b.csv")));
        }

        [Theory]
        [InlineData("Trace0001.csv", true)]
        [InlineData("", false)]
        [InlineData("a:b", false)]
        [InlineData("a?b", false)]
        [InlineData("a\\b", false)]
        [InlineData("a\tb", false)]
        public void ChecksFileNamesByWindowsRules(string name, bool valid)
        {
            Assert.Equal(valid, FileOperationHelper.CheckInvalidFileName(name));
        }
    }
}
