/*
 * Backs a file-management dialog. The constructor sets the thumbnail layout and a list of
 * file-type filters, then builds commands to create folders, rename, move, copy and delete files
 * and to switch between single and multi selection. Create, rename and delete first open a modal
 * dialog. Their work runs in that dialog's close callback: it sets a busy state, awaits a
 * FileOperationHelper call and reports the outcome through NotifyCompleteFileOperation. Move and
 * copy pass the selected items to a shared path-selection window and refresh the list when it
 * calls back. The commands share state from the base class (_filerModel, _fileListBox and the
 * selection properties), and each dialog callback ends by giving focus back to the file list.
 */
using Control;
using Control.Controls;
using LandaNia.Core.Controls;
using LandaNia.Core.Helpers;
using LandaNia.Core.Interfaces.ControlInterfaces;
using LandaNia.Core.ViewModels;
using LandaNia.Models;
using LandaNia.Views;
using LandaNia.Views.FileOperationDialogViews;
using Prism.Commands;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace LandaNia.ViewModels.FileOperationDialogViewModels
{
    public class FileOperationDialogViewModel : AbstractBaseDialogViewModel
    {
        /// <summary>
        /// These layout values are passed to the base class's thumbnail properties in the
        /// constructor, and THUMBNAILDISPLAY also sets FILE_LISTVIEW_ROWS.
        /// </summary>
        private const int THUMBNAILSTEP = 4;
        private const int THUMBNAILDISPLAY = 12;
        private const double THUMBNAIL_CHILD_SHORTWIDTH = 189.0;
        private const double THUMBNAIL_CHILD_LONGWIDTH = 191.0;

        public override string DialogTitle { get; } = "File";

        public DelegateCommand NewFolderCommand { get; }
        public DelegateCommand SelectionModeCommand { get; }
        public DelegateCommand MoveCommand { get; }
        public DelegateCommand CopyCommand { get; }
        public DelegateCommand RenameCommand { get; }
        public DelegateCommand DeleteCommand { get; }
        public DelegateCommand SelectAllCommand { get; }
        public DelegateCommand CancelSelectAllCommand { get; }

        /// <summary>
        /// This window is the owner of every dialog opened here, including the path-selection
        /// window used by move and copy.
        /// </summary>
        private FileOperationMainWindow _mainWindow;

        public FileOperationDialogViewModel(FilerModel filerModel, FileOperationMainWindow window) : base(filerModel)
        {
            _mainWindow = window;
            FILE_LISTVIEW_ROWS = THUMBNAILDISPLAY;
            ThumbnailStep = THUMBNAILSTEP;
            ThumbnailDisplayCount = THUMBNAILDISPLAY;
            ThumbnailChildLongWidth = THUMBNAIL_CHILD_LONGWIDTH;
            ThumbnailChildShortWidth = THUMBNAIL_CHILD_SHORTWIDTH;

            FilterTypes = new List<IDropDownButtonItem>
            {
                new FileTypeDropDownButtonItem(){ Type = EnumManager.FileType.FILE_TRACE,      SvgIconResource = OSAFileExtensions.GetFileTypeIconResourceWithFilter(EnumManager.FileType.FILE_TRACE)},
                new FileTypeDropDownButtonItem(){ Type = EnumManager.FileType.FILE_TRACE_ALL,  SvgIconResource = OSAFileExtensions.GetFileTypeIconResourceWithFilter(EnumManager.FileType.FILE_TRACE_ALL)},
                new FileTypeDropDownButtonItem(){ Type = EnumManager.FileType.FILE_GRAPHICS,   SvgIconResource = OSAFileExtensions.GetFileTypeIconResourceWithFilter(EnumManager.FileType.FILE_GRAPHICS)},
                new FileTypeDropDownButtonItem(){ Type = EnumManager.FileType.FILE_SETTING,    SvgIconResource = OSAFileExtensions.GetFileTypeIconResourceWithFilter(EnumManager.FileType.FILE_SETTING)},
                new FileTypeDropDownButtonItem(){ Type = EnumManager.FileType.FILE_DATA,       SvgIconResource = OSAFileExtensions.GetFileTypeIconResourceWithFilter(EnumManager.FileType.FILE_DATA)},
                new FileTypeDropDownButtonItem(){ Type = EnumManager.FileType.FILE_ALL,        SvgIconResource = OSAFileExtensions.GetFileTypeIconResourceWithFilter(EnumManager.FileType.FILE_ALL)},
            };

            // FILE_ALL is the last entry in the list, so the filter starts on all file types.
            SelectedFilter = FilterTypes.LastOrDefault();

            //Directory create dialog
            NewFolderCommand = new DelegateCommand(() =>
            {
                // An empty starting name and a directory flag of true are passed because the user
                // is naming a new folder, not editing an existing one.
                SetFileNameDialog dlg = new SetFileNameDialog(new SetFileNameDialogViewModel(_filerModel.CurrentDir, "", true));
                dlg.InitTitle(SetFileNameDialog.TargetType.Folder);
                DialogHelper.ShowDialog(dlg, _mainWindow, async (s, e) =>
                {
                    if (dlg.Result)
                    {
                        APIManager.SetBusyState(true);

                        FileOperationHelper.FileOperationResult result = await FileOperationHelper.CreateDirectory(_filerModel.CurrentDir, dlg.NewFileName);
                        NotifyCompleteFileOperation(result, "Folder has been created!");

                        // The new name is selected whatever the result was, because the result is
                        // not checked before this call.
                        SetSelectedFile(dlg.NewFileName);
                    }
                    _fileListBox.Focus();
                });
            });

            //Select all
            SelectAllCommand = new DelegateCommand(() =>
            {
                foreach (FileItemModel item in FileListDisplayItems)
                {
                    item.IsSelected = true;
                }
                // IsSelected is set on each item directly rather than through the selected-item
                // property, so this notification makes bindings re-read the selection; the handler
                // at the end of the constructor then refreshes SelectedItemsCount.
                RaisePropertyChanged(nameof(FileListSelectedItem));
            });

            //Clear all
            CancelSelectAllCommand = new DelegateCommand(() =>
            {
                // The current and the temporary selection are both cleared before the items are
                // unmarked, so no item stays selected after the loop.
                FileListSelectedItem = null;
                FileListTempSelectedItem = null;
                foreach (FileItemModel item in FileListDisplayItems)
                {
                    item.IsSelected = false;
                }
                RaisePropertyChanged(nameof(FileListSelectedItem));
            });

            //選択モード切り替え
            SelectionModeCommand = new DelegateCommand(() =>
            {
                // When leaving multi selection, AbortMultiSelectMode also unmarks the items;
                // entering it only sets the flag.
                if (IsMultiSelection)
                {
                    AbortMultiSelectMode();
                }
                else
                {
                    IsMultiSelection = true;
                }
            });

            //File Move
            MoveCommand = new DelegateCommand(() =>
            {
                // With nothing selected there is nothing to move, so no dialog opens.
                if (SelectedItemsCount == 0)
                {
                    return;
                }
                // GetInstance can return null, and in that case the command does nothing.
                FilePathSelectMainWindow dlg = FilePathSelectMainWindow.GetInstance();
                if (dlg == null)
                {
                    return;
                }
                // ToList gives the path dialog its own list of the selected items. The callback
                // runs once the dialog finishes the move.
                dlg.ShowPathSelectDialog(_mainWindow, SelectedDrive, _filerModel.CurrentDir, FileListSelectedItems.ToList(), EnumManager.OperationMode.MOVE, () =>
                {
                    try
                    {
                        // If the refresh throws, the exception is swallowed and the filer moves to
                        // the firmware internal home directory.
                        UpdateFileList(true);
                    }
                    catch
                    {
                        _filerModel.ChangeDirectory(APIManager.FirmwareInternalHome);
                    }
                    // Multi selection is left whether the refresh succeeded or fell back.
                    AbortMultiSelectMode();
                    _fileListBox.Focus();
                });
            });

            //File Copy
            CopyCommand = new DelegateCommand(() =>
            {
                if (SelectedItemsCount == 0)
                {
                    return;
                }
                FilePathSelectMainWindow dlg = FilePathSelectMainWindow.GetInstance();
                if (dlg == null)
                {
                    return;
                }
                // This matches the move command except for OperationMode.COPY.
                dlg.ShowPathSelectDialog(_mainWindow, SelectedDrive, _filerModel.CurrentDir, FileListSelectedItems.ToList(), EnumManager.OperationMode.COPY, () =>
                {
                    try
                    {
                        UpdateFileList(true);
                    }
                    catch
                    {
                        _filerModel.ChangeDirectory(APIManager.FirmwareInternalHome);
                    }
                    AbortMultiSelectMode();
                    _fileListBox.Focus();
                });
            });

            //File Rename
            RenameCommand = new DelegateCommand(() =>
            {
                // Rename applies to exactly one item, so it needs a selected item and is refused
                // in multi-selection mode.
                if (_fileListSelectedItem == null)
                {
                    return;
                }
                if (IsMultiSelection)
                {
                    return;
                }

                // The dialog starts with the item's current name and directory flag, and the title
                // below follows the same flag.
                SetFileNameDialog dlg = new SetFileNameDialog(new SetFileNameDialogViewModel(_filerModel.CurrentDir, _fileListSelectedItem.FileName, _fileListSelectedItem.IsDirectory));
                if (_fileListSelectedItem.IsDirectory)
                {
                    dlg.InitTitle(SetFileNameDialog.TargetType.Folder);
                }
                else
                {
                    dlg.InitTitle(SetFileNameDialog.TargetType.File);
                }
                DialogHelper.ShowDialog(dlg, _mainWindow, async (s, e) =>
                {
                    if (dlg.Result)
                    {
                        APIManager.SetBusyState(true);

                        // _fileListSelectedItem is read when the dialog closes, not when it
                        // opened, so the folder, old name and type come from the selection at that
                        // moment.
                        FileOperationHelper.FileOperationResult result = await FileOperationHelper.Rename(_fileListSelectedItem.Folder, _fileListSelectedItem.FileName, dlg.NewFileName, _fileListSelectedItem.IsDirectory);
                        NotifyCompleteFileOperation(result, "Rename completed!");

                        SetSelectedFile(dlg.NewFileName);
                    }
                    _fileListBox.Focus();
                });
            });

            //File Delete
            DeleteCommand = new DelegateCommand(() =>
            {
                if (SelectedItemsCount == 0)
                {
                    return;
                }

                //Delete confirmation MessageDialog
                MessageDialog message = new MessageDialog() { DialogType = Control.EnumManager.MessageDialogType.OkCancel };
                message.SetTitle("Question");
                message.SetMainText("Are you sure to delete the File(s)?");
                DialogHelper.ShowDialog(message, _mainWindow, async (s, e) =>
                {
                    if (message.Result)
                    {
                        APIManager.SetBusyState(true);

                        //ProgressDialog
                        ProgressDialog progressDialog = new ProgressDialog("Now processing...", "Deleting files now...", 0, FileListSelectedItems.Count);
                        DialogHelper.ShowDialog(progressDialog, _mainWindow, null);

                        //Delete Files
                        List<FileItemModel> failedList = new List<FileItemModel>();
                        // Deletions are awaited one at a time, in selection order. A failure does
                        // not stop the loop; the item is only recorded.
                        foreach (FileItemModel item in FileListSelectedItems)
                        {
                            if (await FileOperationHelper.DeleteFileItem(item.FullPath, item.IsDirectory) != FileOperationHelper.FileOperationResult.SUCCESS)
                            {
                                failedList.Add(item);
                            }
                            progressDialog.CountUp();
                        }

                        //Close ProgressDialog
                        progressDialog.Close();

                        // Only in single selection is the preview cleared, and only when the
                        // deleted item was an image.
                        if (!IsMultiSelection && _fileListSelectedItem.IsImageFile)
                        {
                            SelectedImageSource = null;
                        }

                        //Notify file operation result
                        FileOperationHelper.FileOperationResult result = failedList.Count == 0 ? FileOperationHelper.FileOperationResult.SUCCESS : FileOperationHelper.FileOperationResult.FAILURE;
                        NotifyCompleteFileOperation(result, @"Deletion of selected file is completed.");

                        // Multi selection is left after the deletion so that the stale selection
                        // of deleted items is cleared.
                        AbortMultiSelectMode();
                    }
                    _fileListBox.Focus();
                });
            });

            //プロパティ変更監視
            this.PropertyChanged += (o, e) =>
            {
                // SelectedItemsCount is derived from the selection, so it is re-announced whenever
                // FileListSelectedItem is reported as changed, including by the manual
                // RaisePropertyChanged calls.
                if (e.PropertyName.Equals(nameof(FileListSelectedItem)))
                {
                    RaisePropertyChanged(nameof(SelectedItemsCount));
                }
            };
        }

        /// <summary>
        /// Called by the selection-mode toggle and after move, copy and delete. It turns off multi
        /// selection, unmarks every displayed item and keeps the single selected item.
        /// </summary>
        public void AbortMultiSelectMode()
        {
            IsMultiSelection = false;
            foreach (FileItemModel item in FileListDisplayItems)
            {
                item.IsSelected = false;
            }

            // The selected item is set to null and then restored, with a notification after each
            // step. This makes bindings see a real change even when the same item ends up
            // selected.
            FileItemModel selectedItem = FileListSelectedItem;
            FileListSelectedItem = null;
            RaisePropertyChanged(nameof(FileListSelectedItem));
            FileListSelectedItem = selectedItem;
            RaisePropertyChanged(nameof(FileListSelectedItem));
        }
    }
}
