/*
 * Browses the file system one folder at a time. Each move to a folder rebuilds FileList from that
 * folder's visible entries, updates CurrentDir, CurrentDrive and ParentDir, and then raises
 * FileListChanged. ChangeDirectory, UpDir and the public UpdateFileList all go through the private
 * UpdateFileList. That method does nothing when the target is null or does not exist, so the state
 * changes only after a path passes those checks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;

namespace LandaNia.Models
{
    public class FilerModel
    {
        private string _currentDir = "";
        public string CurrentDir
        {
            get
            {
                return _currentDir;
            }
            private set
            {
                _currentDir = value;
                // CurrentDrive follows every CurrentDir change, and UpDir compares the two to
                // detect a root.
                CurrentDrive = Path.GetPathRoot(this._currentDir);
            }
        }
        public string ParentDir { get; private set; }
        public string CurrentDrive { get; private set; }
        public IEnumerable<FileInfo> FileList { get; private set; }

        public event EventHandler FileListChanged;

        public FilerModel()
        {
        }

        /// <summary>
        /// Currentdir内のファイルをFileListに読み取る
        /// </summary>
        public void UpdateFileList()
        {
            this.UpdateFileList(this._currentDir);
        }

        /// <summary>
        /// 指定のフォルダ内のファイルをFileListに読み取る
        /// </summary>
        /// <param name="path"></param>
        public void ChangeDirectory(string path)
        {
            // A path with no backslash, such as "D:", becomes "D:\" so that it names the drive
            // root.
            if (!path.Contains("\\"))
            {
                path += "\\";
            }
            UpdateFileList(path);
        }

        /// <summary>
        /// ひとつ上のフォルダ内のファイルをFileListに読み取る
        /// ルートの場合は何もしない
        /// </summary>
        public void UpDir()
        {
            // At a root such as "C:\", CurrentDir equals its own path root and there is no parent
            // folder to open.
            if (this._currentDir == this.CurrentDrive)
            {
                return;
            }

            UpdateFileList(this.ParentDir);
        }

        /// <summary>
        /// 指定のフォルダ内のファイルをFileListに読み取る
        /// また、CurrentDir等を更新する
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        private bool UpdateFileList(string path)
        {
            if (path == null)
            {
                return false;
            }
            if (!Directory.Exists(path))
            {
                return false;
            }

            bool ret = true;
            try
            {
                // The query is lazy, so it is enumerated again every time FileList is read, and
                // errors can surface at that point instead of in this try block. Folders come
                // first, then files.
                var files = Directory
                    .EnumerateFileSystemEntries(path, "*")
                    .Select(f => new FileInfo(f))
                    .Where(w => !w.Attributes.HasFlag(FileAttributes.Hidden))
                    .OrderByDescending(s => s.Attributes & FileAttributes.Directory);

                this.FileList = files;
                this.CurrentDir = path;
                // Directory.GetParent returns null for a root, which leaves ParentDir null.
                this.ParentDir = Directory.GetParent(path)?.FullName;
                // All state is assigned before the event is raised, so handlers read the new
                // folder.
                this.FileListChanged?.Invoke(this, new EventArgs());

            }
            catch
            {
                // Failures are reported only through the return value, and the public callers
                // discard it.
                ret = false;
            }

            return ret;
        }

    }
}
