/*
 * Backs a dialog in which the user browses to a folder and copies or moves a preset list of items
 * into it. The constructor sets thumbnail layout values and the file-type filter list, and wires
 * the commands: picking a directory enters it, Up goes to the parent, New Folder creates a folder
 * in the current one, and Execute dispatches on OperationMode. A copy or move passes through a
 * confirmation dialog, then a same-name check in the current folder that may add an overwrite
 * prompt, then a per-item loop behind a progress dialog. CanExecute is recomputed on ShowDialog,
 * on each file-list change and after each completed operation. Because it reads SelectedItems, the
 * folder given to SetCurrentDirectory and the current folder, these should be in place before
 * ShowDialog.
 */
using Control.Controls;
using LandaNia.Core.Controls;
using LandaNia.Core.Helpers;
using LandaNia.Core.Interfaces.ControlInterfaces;
using LandaNia.Core.ViewModels;
using LandaNia.Models;
using LandaNia.Views;
using Prism.Commands;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
namespace LandaNia.ViewModels
{
    /// <summary>
    /// Dialog for picking a destination folder and copying or moving SelectedItems into it;
    /// execution is enabled only by UpdateCanExecute.
    /// </summary>
    public class FilePathSelectDialogViewModel : AbstractBaseDialogViewModel
    {
        #region consts
        /// <summary>
        /// Layout values that the constructor copies into the base class thumbnail properties; how
        /// they are used is decided there.
        /// </summary>
        private const int THUMBNAILSTEP = 4;
        private const int THUMBNAILDISPLAY = 8;
        private const double THUMBNAIL_CHILD_SHORTWIDTH = 189;
        private const double THUMBNAIL_CHILD_LONGWIDTH = 191;
        #endregion

        #region variables
        /// <summary>
        /// Starts false, so Execute stays disabled until ShowDialog first runs UpdateCanExecute.
        /// </summary>
        private bool _canExecute = false;
        /// <summary>
        /// The folder passed to SetCurrentDirectory; execution stays disabled while the current
        /// folder is exactly this string.
        /// </summary>
        private string _startUpDir;
        #endregion

        #region properties
        /// <summary>
        /// Only COPY and MOVE are handled by ExecuteCommand; any other value makes it do nothing.
        /// </summary>
        public EnumManager.OperationMode OperationMode { get; set; }
        /// <summary>
        /// The items to copy or move. Null or empty disables execution, and both operations empty
        /// the list when they finish.
        /// </summary>
        public List<FileItemModel> SelectedItems { get; set; }
        public bool CanExecute
        {
            get => _canExecute;
            // Raising the change notification lets bindings on the execute control refresh
            // whenever UpdateCanExecute runs.
            private set => SetProperty(ref _canExecute, value, "CanExecute");
        }
        public DelegateCommand NewFolderCommand { get; }
        public DelegateCommand ExecuteCommand { get; }
        public override string DialogTitle { get; } = "Path Select";
        #endregion

        #region methods
        public FilePathSelectDialogViewModel(FilerModel filerModel) : base(filerModel)
        {
            ThumbnailStep = THUMBNAILSTEP;
            ThumbnailDisplayCount = THUMBNAILDISPLAY;
            ThumbnailChildLongWidth = THUMBNAIL_CHILD_LONGWIDTH;
            ThumbnailChildShortWidth = THUMBNAIL_CHILD_SHORTWIDTH;

            // FILE_ALL is placed last on purpose, because ShowDialog selects
            // FilterTypes.LastOrDefault() as the initial filter.
            FilterTypes = new List<IDropDownButtonItem>
            {
                new FileTypeDropDownButtonItem()
                {
                    Type = EnumManager.FileType.FILE_TRACE,
                    SvgIconResource = OSAFileExtensions.GetFileTypeIconResourceWithFilter(EnumManager.FileType.FILE_TRACE)
                },
                new FileTypeDropDownButtonItem()
                {
                    Type = EnumManager.FileType.FILE_TRACE_ALL,
                    SvgIconResource = OSAFileExtensions.GetFileTypeIconResourceWithFilter(EnumManager.FileType.FILE_TRACE_ALL)
                },
                new FileTypeDropDownButtonItem()
                {
                    Type = EnumManager.FileType.FILE_GRAPHICS,
                    SvgIconResource = OSAFileExtensions.GetFileTypeIconResourceWithFilter(EnumManager.FileType.FILE_GRAPHICS)
                },
                new FileTypeDropDownButtonItem()
                {
                    Type = EnumManager.FileType.FILE_SETTING,
                    SvgIconResource = OSAFileExtensions.GetFileTypeIconResourceWithFilter(EnumManager.FileType.FILE_SETTING)
                },
                new FileTypeDropDownButtonItem()
                {
                    Type = EnumManager.FileType.FILE_DATA,
                    SvgIconResource = OSAFileExtensions.GetFileTypeIconResourceWithFilter(EnumManager.FileType.FILE_DATA)
                },
                new FileTypeDropDownButtonItem()
                {
                    Type = EnumManager.FileType.FILE_ALL,
                    SvgIconResource = OSAFileExtensions.GetFileTypeIconResourceWithFilter(EnumManager.FileType.FILE_ALL)
                },
            };


            // A null selection or a plain file does nothing; only a directory is entered, through
            // the filer model, which then raises a file-list change.
            FileListSelectedCommand = new DelegateCommand
            (
                () =>
                {
                    if (FileListSelectedItem == null)
                    {
                        return;
                    }
                    if (FileListSelectedItem.IsDirectory)
                    {
                        _filerModel.ChangeDirectory(FileListSelectedItem.FullPath);
                    }
                }
            );
            PushedUpCommand = new DelegateCommand
            (
                () =>
                {
                    UpDir();
                }
            );
            // Opens a name dialog for the current folder. On OK it sets the busy state, awaits
            // creation, reports the result and selects the new name. Focus returns to the file
            // list whether the dialog was confirmed or cancelled.
            NewFolderCommand = new DelegateCommand
            (
                () =>
                {
                    SetFileNameDialog setFileNameDialog = new SetFileNameDialog(new SetFileNameDialogViewModel(_filerModel.CurrentDir, "", true));
                    setFileNameDialog.InitTitle(SetFileNameDialog.TargetType.Folder);
                    DialogHelper.ShowDialog(setFileNameDialog, FilePathSelectMainWindow.GetInstance(), async (s, e) =>
                    {
                        if (setFileNameDialog.Result)
                        {
                            APIManager.SetBusyState(true);
                            var ret = await FileOperationHelper.CreateDirectory(_filerModel.CurrentDir, setFileNameDialog.NewFileName);
                            NotifyCompleteFileOperation(ret, "Folder has been created!");
                            // Runs after the notification, so the new entry is selected in the
                            // list that the completed operation left behind.
                            SetSelectedFile(setFileNameDialog.NewFileName);
                        }
                        _fileListBox.Focus();
                        return;
                    });
                }
            );
            // Each mode passes its own confirm and completion texts and an operation delegate to
            // the shared confirm-and-overwrite flow.
            ExecuteCommand = new DelegateCommand
            (
                () =>
                {
                    StringModel strings = StringModel.GetInstance();
                    switch (OperationMode)
                    {
                        case EnumManager.OperationMode.COPY:
                            ExecuteWithCheckOverWrite(strings.FileCopyConfirm, strings.FileCopyCompleted,
                                async () => await ExecuteCopy());
                            break;
                        case EnumManager.OperationMode.MOVE:
                            ExecuteWithCheckOverWrite(strings.FileMoveConfirm, strings.FileMoveCompleted,
                                async () => await ExecuteMove());
                            break;
                    }
                }
            );
        }
        
        #region private
        /// <summary>
        /// Each step runs in the callback of the dialog before it: confirm, then the optional
        /// overwrite prompt, then executeMethod. Cancelling either dialog ends the flow without
        /// touching any file. The overwrite prompt is shown once for the whole selection, not once
        /// per item.
        /// </summary>
        private void ExecuteWithCheckOverWrite(string confirmText, string completedText, Func<Task<bool>> executeMethod)
        {
            MessageDialog confirmDialog = new MessageDialog(){ DialogType = Control.EnumManager.MessageDialogType.OkCancel };
            confirmDialog.SetTitle("Question");
            confirmDialog.SetMainText(confirmText);
            DialogHelper.ShowDialog(confirmDialog, FilePathSelectMainWindow.GetInstance(), async (s, e) =>
            {
                if (confirmDialog.Result)
                {
                    //Check overwrite
                    bool overWrite = false;
                    string currentDir = _filerModel.CurrentDir;
                    foreach(var file in SelectedItems)
                    {
                        // Only the last segment of FileName is checked, so "sub\a.csv" looks for
                        // "a.csv" in the current folder. IsDirectory selects a folder or a file
                        // check.
                        if (FileOperationHelper.CheckFileItemExist(currentDir, System.IO.Path.GetFileName(file.FileName), file.IsDirectory))
                        {
                            overWrite = true;
                            break;
                        }
                    }

                    // Declining this prompt skips executeMethod entirely, so nothing is copied or
                    // moved, not even items without a clash.
                    if (overWrite)
                    {
                        MessageDialog overwriteDialog = new MessageDialog() { DialogType = Control.EnumManager.MessageDialogType.OkCancel };
                        overwriteDialog.SetTitle("Overwrite");
                        overwriteDialog.SetMainText("The same name file has existed!\r\nDo you want to overwrite this file?");
                        DialogHelper.ShowDialog(overwriteDialog, FilePathSelectMainWindow.GetInstance(), async (s2, e2) =>
                        {
                            if (overwriteDialog.Result)
                            {
                                // A copy or move that failed for any item is reported as a
                                // failure.
                                bool succeeded = await executeMethod();
                                NotifyCompleteFileOperation(succeeded ? FileOperationHelper.FileOperationResult.NO_ERROR : FileOperationHelper.FileOperationResult.FAILURE, completedText);
                            }
                        });
                    }
                    else
                    {
                        bool succeeded = await executeMethod();
                        // The bool from executeMethod becomes NO_ERROR or FAILURE. The override of
                        // NotifyCompleteFileOperation then reruns UpdateCanExecute, which sees the
                        // emptied SelectedItems.
                        NotifyCompleteFileOperation(succeeded ? FileOperationHelper.FileOperationResult.NO_ERROR : FileOperationHelper.FileOperationResult.FAILURE, completedText);
                    }
                }
            });
        }

        /// <summary>
        /// Sets the busy state and shows a progress dialog ranging from 0 to SelectedItems.Count.
        /// Each item counts up exactly once, whether it succeeds or fails. Returns true only if no
        /// item failed, which includes an empty selection.
        /// </summary>
        private async Task<bool> ExecuteCopy()
        {
            APIManager.SetBusyState(true);
            var progressDialog = new ProgressDialog("Now processing...", "Copying files now...", 0, SelectedItems.Count);
            DialogHelper.ShowDialog(progressDialog, FilePathSelectMainWindow.GetInstance(), null);

            List<FileItemModel> failedList = new List<FileItemModel>();
            foreach (var item in SelectedItems)
            {
                var sourcePath = item.FullPath;
                string targetPath = "";
                // A path that cannot be combined fails that item only, like an item whose copy
                // throws.
                if (!FileOperationHelper.TryPathCombine(_filerModel.CurrentDir, System.IO.Path.GetFileName(item.FileName), out targetPath))
                {
                    //PathError
                    failedList.Add(item);
                    progressDialog.CountUp();
                    continue;
                }
                try
                {
                    if (item.IsDirectory)
                    {
                        // Directory copy with overwrite set merges into an existing folder of the
                        // same name. The work runs on a pool thread and is awaited, so items are
                        // still processed one at a time.
                        await Task.Run(() => { Microsoft.VisualBasic.FileIO.FileSystem.CopyDirectory(sourcePath, targetPath, true); });
                    }
                    else
                    {
                        await Task.Run(() => { System.IO.File.Copy(sourcePath, targetPath, true); });
                    }
                }
                catch (Exception)
                {
                    failedList.Add(item);
                }
                progressDialog.CountUp();
            }
            progressDialog.Close();
            // Clearing the selection makes UpdateCanExecute disable execution, so the same items
            // cannot be copied twice.
            SelectedItems.Clear();
            return failedList.Count == 0;
        }

        /// <summary>
        /// Follows ExecuteCopy step for step, but moves each directory or file, replacing same-name
        /// targets, and uses its own progress text.
        /// </summary>
        private async Task<bool> ExecuteMove()
        {
            APIManager.SetBusyState(true);
            var progressDialog = new ProgressDialog("Now processing...", "Moving files now...", 0, SelectedItems.Count);
            DialogHelper.ShowDialog(progressDialog, FilePathSelectMainWindow.GetInstance(), null);

            List<FileItemModel> failedList = new List<FileItemModel>();
            foreach (var item in SelectedItems)
            {
                var sourcePath = item.FullPath;
                string targetPath = "";
                // As in ExecuteCopy, a path that cannot be combined fails that item only.
                if (!FileOperationHelper.TryPathCombine(_filerModel.CurrentDir, System.IO.Path.GetFileName(item.FileName), out targetPath))
                {
                    //PathCombine Error
                    failedList.Add(item);
                    progressDialog.CountUp();
                    continue;
                }
                try
                {
                    if (item.IsDirectory)
                    {
                        await Task.Run(() => { Microsoft.VisualBasic.FileIO.FileSystem.MoveDirectory(sourcePath, targetPath, true); });
                    }
                    else
                    {
                        await Task.Run(() => { Microsoft.VisualBasic.FileIO.FileSystem.MoveFile(sourcePath, targetPath, true); });
                    }
                }
                catch (Exception)
                {
                    failedList.Add(item);
                }
                progressDialog.CountUp();
            }
            progressDialog.Close();
            // Cleared for the same reason as in ExecuteCopy: moved items no longer exist at their
            // old paths.
            SelectedItems.Clear();
            return failedList.Count == 0;
        }

        /// <summary>
        /// Enables execution only when the selection is non-empty, the current folder differs from
        /// the start folder, and no selected directory equals or contains the current folder.
        /// Example: with C:\A selected and C:\A\B current, "C:\A\B\" starts with "C:\A\", so
        /// execution is blocked.
        /// </summary>
        private void UpdateCanExecute()
        {
            bool canExecute = false;
            if (SelectedItems != null)
            {
                if (SelectedItems.Count != 0)
                {
                    // An exact string comparison, so a differently written form of the same folder
                    // counts as different.
                    if (_startUpDir != _filerModel.CurrentDir)
                    {
                        // A folder cannot be copied or moved into itself or its own subtree, so
                        // any selected directory that is the current folder or one of its parents
                        // blocks execution; "C:\A" does not block its sibling "C:\AB".
                        if (SelectedItems.Where(w => w.IsDirectory).FirstOrDefault(s => (_filerModel.CurrentDir + System.IO.Path.DirectorySeparatorChar).StartsWith(s.FullPath + System.IO.Path.DirectorySeparatorChar)) == null)
                        {
                            canExecute = true;
                        }
                    }
                }
            }
            
            CanExecute = canExecute;
        }
        #endregion
        #endregion



        #region override
        public override void SetCurrentDirectory(string path)
        {
            base.SetCurrentDirectory(path);
            // Recorded after the base call so the start folder is remembered as the source
            // location that UpdateCanExecute compares against.
            _startUpDir = path;
        }

        /// <summary>
        /// The filter is chosen after the base call, then CanExecute is computed once from the
        /// state set before showing.
        /// </summary>
        public override void ShowDialog()
        {
            base.ShowDialog();
            SelectedFilter = FilterTypes.LastOrDefault();
            UpdateCanExecute();
        }

        protected override void FileListChangedEventHandler(object sender, EventArgs e)
        {
            base.FileListChangedEventHandler(sender, e);
            // Navigation changes CurrentDir, which both conditions in UpdateCanExecute depend on.
            UpdateCanExecute();
        }

        /// <summary>
        /// Recomputing here covers folder creation, copy and move, all of which report through this
        /// method.
        /// </summary>
        protected override void NotifyCompleteFileOperation(FileOperationHelper.FileOperationResult result, string message)
        {
            base.NotifyCompleteFileOperation(result, message);
            UpdateCanExecute();
        }
        #endregion
    }
}
