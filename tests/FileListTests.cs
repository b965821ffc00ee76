/*
 * Builds a file list from a temporary folder of five files and one subfolder, then checks which
 * items each file-type filter keeps and the order each sort gives. The expectations type csv and
 * dat files by their header line, so trace2.dat counts as a trace and data.csv as data.
 */
using System.IO;
using System.Linq;
using LandaNia;
using LandaNia.Models;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The file list as the dialogs build it: an item per file, classified by the firmware
    /// stand-in, then filtered by file type and sorted.
    /// </summary>
    public class FileListTests
    {
        [Fact]
        public void FiltersByTypeKeepingFolders()
        {
            using var folder = new TempFolder();
            var items = MakeList(folder);

            // The folder "sub" passes every filter, while notes.txt matches none of these types.
            Assert.Equal(new[] { "sub", "trace.csv", "trace2.dat" }, Names(items.OSAFileFilter(EnumManager.FileType.FILE_TRACE)));
            Assert.Equal(new[] { "data.csv", "sub" }, Names(items.OSAFileFilter(EnumManager.FileType.FILE_DATA)));
            Assert.Equal(new[] { "picture.png", "sub" }, Names(items.OSAFileFilter(EnumManager.FileType.FILE_GRAPHICS)));
            // FILE_ALL keeps every item, including folders and untyped files.
            Assert.Equal(items.Count, items.OSAFileFilter(EnumManager.FileType.FILE_ALL).Count());
            // The label comes from the file's Label= line.
            Assert.Equal("Spectrum", items.Single(i => i.FileName == "trace.csv").Label);
        }

        [Fact]
        public void SortsByNameTypeAndLabel()
        {
            using var folder = new TempFolder();
            var items = MakeList(folder);

            // Descending by name puts trace2.dat before trace.csv because '2' sorts after '.'.
            Assert.Equal(new[] { "trace2.dat", "trace.csv", "sub", "picture.png", "notes.txt", "data.csv" },
                         items.OSAFileSort(EnumManager.SortType.SORT_NAME_DESCENDING).Select(i => i.FileName));
            // Type order puts the folder first, then data, traces, graphics and unclassified
            // files, with names breaking ties.
            Assert.Equal(new[] { "sub", "data.csv", "trace.csv", "trace2.dat", "picture.png", "notes.txt" },
                         items.OSAFileSort(EnumManager.SortType.SORT_TYPE_ASCENDING).Select(i => i.FileName));
            Assert.Equal(new[] { "Spectrum", "Second" },
                         items.OSAFileSort(EnumManager.SortType.SORT_LABEL_DESCENDING).Select(i => i.Label).Take(2));
        }

        private static System.Collections.Generic.List<FileItemModel> MakeList(TempFolder folder)
        {
            folder.Write("trace.csv", "#TRACE\nLabel=Spectrum\n1550,0.001\n");
            folder.Write("trace2.dat", "#TRACE\nLabel=Second\n1550,0.001\n");
            folder.Write("data.csv", "#DATA\nLabel=Data\n");
            folder.Write("notes.txt", "plain text");
            folder.Write("picture.png", "not really an image");
            Directory.CreateDirectory(Path.Combine(folder.Path, "sub"));

            // Sorting by name fixes the list's starting order, which the directory listing does
            // not promise.
            var items = new DirectoryInfo(folder.Path).GetFileSystemInfos()
                .OrderBy(info => info.Name)
                .Select(info => new FileItemModel(new FileInfo(info.FullName), new MeasInfo()))
                .ToList();
            // Every item is initialised before any filter or sort reads it.
            items.ForEach(i => i.InitFileListData(false));
            return items;
        }

        private static string[] Names(System.Collections.Generic.IEnumerable<FileItemModel> items)
        {
            // Names are sorted so the filter's own output order cannot affect the comparison.
            return items.Select(i => i.FileName).OrderBy(n => n).ToArray();
        }
    }
}
