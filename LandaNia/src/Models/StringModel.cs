/*
 * Single shared holder of the fixed message texts for saving, copying and moving files.
 * GetInstance creates the instance on its first call and returns that same instance afterwards.
 * GetFileSaveOverWriteMessage chooses between the overwrite prompt and the append prompt.
 */
#region using


#endregion // using

namespace LandaNia.Models
{
    public class StringModel
    {
        #region Singleton
        private static StringModel _instance;

        private StringModel()
        {
        }

        public static StringModel GetInstance()
        {
            if (_instance == null)
            {
                _instance = new StringModel();
            }
            return _instance;
        }
        #endregion // Singleton

        public string FileSaveOverWrite { get; private set; } = "This file name already exists.\r\nDo you want to overwrite?";
        public string FileSaveAdd { get; private set; } = "This file name already exists.\r\nDo you want to add this to the file?";
        public string FileCopyConfirm { get; private set; } = "Are you sure you wish to copy file and folder?";
        public string FileMoveConfirm { get; private set; } = "Are you sure you wish to move file and folder?";
        public string FileCopyCompleted { get; private set; } = "File/Folder copy is completed.";
        public string FileMoveCompleted { get; private set; } = "File/Folder move is completed.";

        /// <summary>
        /// Only a data file saved in add-write mode gets the append prompt; every other type or
        /// mode gets the overwrite prompt.
        /// </summary>
        public string GetFileSaveOverWriteMessage(EnumManager.FileType type, EnumManager.DataFileWriteMode dataWriteMode)
        {
            if (type == EnumManager.FileType.FILE_DATA && dataWriteMode == EnumManager.DataFileWriteMode.FILE_ADD_WRITE)
            {
                return this.FileSaveAdd;
            }
            return this.FileSaveOverWrite;
        }
    }
}
