/*
 * Backs a dialog for renaming a file or folder: the target name is split into an editable base
 * name and a fixed extension, each edit of InputString is validated, and failures are reported
 * through INotifyDataErrorInfo. Error messages live in one dictionary keyed by property name, and
 * HasErrors reads from it. The Confirm and Cancel commands only raise ClickedConfirm or
 * ClickedCancel, so the subscriber reads InputString and closes the dialog.
 */
using LandaNia.Core.Helpers;
using Prism.Commands;
using Prism.Mvvm;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows;

namespace LandaNia.Core.ViewModels
{
    public class SetFileNameDialogViewModel : BindableBase, INotifyDataErrorInfo
    {
        private string _inputString;
        public const string DIR_EXTENSION = "<DIR>";
        private string _ext;
        private bool _isDefault;

        public event EventHandler ClickedConfirm;
        public event EventHandler ClickedCancel;
        public string InputString
        {
            get
            {
                return this._inputString;
            }
            set
            {
                SetProperty(ref this._inputString, value);
                // Every edit runs validation again and raises HasErrors, so the bound view updates
                // its error state.
                this.ValidateProperty("InputString", value);
                this.RaisePropertyChanged("HasErrors");
            }
        }

        private readonly Dictionary<string, List<string>> _currentErrors = new Dictionary<string, List<string>>();

        public string CurrentDir { get; private set; }
        public string TargetName { get; private set; }
        /// <summary>
        /// An empty or null stored extension reads back as DIR_EXTENSION, so folders and files
        /// without an extension both show that marker. Validation joins names with _ext directly,
        /// so the marker is never added to a name.
        /// </summary>
        public string Ext
        {
            get
            {
                if (string.IsNullOrEmpty(this._ext))
                {
                    return DIR_EXTENSION;
                }
                else
                {
                    return _ext;
                }
            }
            set
            {
                SetProperty(ref this._ext, value);
            }
        }

        public bool IsDirectory { get; private set; }
        public int MaxLength { get; private set; }

        public DelegateCommand ConfirmCommand { get; }
        public DelegateCommand CancelCommand { get; }

        public bool IsDefault
        {
            get
            {
                return _isDefault;
            }
            set
            {
                SetProperty(ref _isDefault, value);
            }
        }

        /// <summary>
        /// targetName is the full name including any extension; isDirectory decides whether the
        /// extension is split off and which length limit applies.
        /// </summary>
        public SetFileNameDialogViewModel(string currentDir, string targetName, bool isDirectory)
        {
            // IsDefault stays true until the first edit, because validation clears it.
            this.IsDefault = true;
            this.CurrentDir = currentDir;
            this.TargetName = targetName;
            this.IsDirectory = isDirectory;
            // Only the name part is edited; the extension is kept separately and added back when
            // checking for clashes.
            this.Ext = IsDirectory ? "" : System.IO.Path.GetExtension(targetName);
            // The limit applies to the name without its extension. The messages in
            // ValidateProperty repeat these numbers, so both must change together.
            this.MaxLength = IsDirectory ? 56 : 52;
            // The field is set instead of the property, so construction runs no validation and
            // leaves IsDefault true.
            this._inputString = System.IO.Path.GetFileNameWithoutExtension(targetName);

            // Neither command has a can-execute condition, so Confirm can be invoked while
            // HasErrors is true.
            this.ConfirmCommand = new DelegateCommand(()
                =>
            {
                ClickedConfirm?.Invoke(this, new EventArgs());
            });
            this.CancelCommand = new DelegateCommand(()
                =>
            {
                ClickedCancel?.Invoke(this, new EventArgs());
            });
        }

        /// <summary>
        /// The checks run in a fixed order: empty, too long, invalid characters, then an existing
        /// item. The first one that fails adds the only message.
        /// </summary>
        protected void ValidateProperty(string propertyName, object value)
        {
            this.IsDefault = false;
            // The previous errors are cleared first, so at most one message is shown at a time.
            this.RemoveError("InputString");

            //未選択
            if (propertyName == "InputString")
            {
                if (string.IsNullOrEmpty(this._inputString))
                {
                    AddError("InputString", "Please input a name.");
                    return;
                }
                else if(this._inputString.Length > this.MaxLength)
                {
                    if (IsDirectory)
                    {
                        AddError("InputString", "Folder names cannot be longer than 56 characters.");
                    }
                    else
                    {
                        AddError("InputString", "The file name cannot be longer than 52 characters.");
                    }
                }
                else if (!FileOperationHelper.CheckInvalidFileName(this._inputString))
                {
                    AddError("InputString", "The file name contains characters that cannot be used.");
                    return;
                }
                else if (FileOperationHelper.CheckFileItemExist(this.CurrentDir, this._inputString + this._ext, this.IsDirectory))
                {
                    // Keeping the target's own current name is not treated as a clash.
                    if (this._inputString + this._ext != this.TargetName)
                    {
                        AddError("InputString", "The name is already in use.");
                        return;
                    }
                }
                else
                {
                    RemoveError("InputString");

                }
            }
        }

        /// <summary>
        /// The list is created on first use. A message already present is ignored, and
        /// ErrorsChanged is raised only when a new message is stored.
        /// </summary>
        protected void AddError(string propertyName, string error)
        {
            //エラーリストがなかったら、追加
            if (!_currentErrors.ContainsKey(propertyName))
            {
                _currentErrors[propertyName] = new List<string>();
            }
            //エラーリストにエラーが無かったら、追加。
            if (!_currentErrors[propertyName].Contains(error))
            {
                _currentErrors[propertyName].Add(error);
                OnErrorsChanged(propertyName);
            }
        }

        /// <summary>
        /// ErrorsChanged is raised even when there was nothing to remove, so every validation
        /// notifies the view at least once.
        /// </summary>
        protected void RemoveError(string propertyName)
        {
            //エラーリストがあったら、削除
            if (_currentErrors.ContainsKey(propertyName))
            {
                _currentErrors.Remove(propertyName);
            }
            OnErrorsChanged(propertyName);
        }

        private void OnErrorsChanged(string propertyName)
        {
            ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(propertyName));
        }

        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;
        public IEnumerable GetErrors(string propertyName)
        {
            // A null or unknown property returns null instead of an empty list.
            if (string.IsNullOrEmpty(propertyName) || !_currentErrors.ContainsKey(propertyName))
            {
                return null;
            }
            return _currentErrors[propertyName];
        }

        public bool HasErrors
        {
            // This counts property keys, not messages. RemoveError drops the whole key, so a
            // property without errors leaves no empty list behind that would keep this true.
            get { return (this._currentErrors.Count > 0); }
        }
    }
}
