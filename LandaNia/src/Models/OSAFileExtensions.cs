/*
 * Extension methods that answer questions about file types from EnumManager.FileExtensionTable and
 * that filter and sort lists of FileItemModel. Each lookup uses the first table entry for the
 * given type and falls back to an empty result when none exists. The filter and the sort are lazy,
 * so they run only when the result is enumerated and see each item's flags as they are at that
 * moment. The filter depends on InitFileListData having already set the type flags of each item.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace LandaNia.Models
{
    public static class OSAFileExtensions
    {
        /// <summary>
        /// Two cases give an empty list: the file type has no table entry, or the entry has no save
        /// extensions for this model type.
        /// </summary>
        public static IEnumerable<string> GetSaveFileExtensions(this EnumManager.FileType fileType, EnumManager.ModelType modelType)
        {
            var fileExtensionTable = EnumManager.FileExtensionTable.FirstOrDefault(t => t.FileType == fileType);
            if (fileExtensionTable == null)
            {
                return new List<string>();
            }
            var saveFileExtensions = fileExtensionTable.SaveFileExtensions;
            if (!saveFileExtensions.ContainsKey(modelType))
            {
                return new List<string>();
            }
            return saveFileExtensions[modelType];
        }
        public static string GetSaveFileFirstString(this EnumManager.FileType fileType)
        {
            var fileExtensionTable = EnumManager.FileExtensionTable.FirstOrDefault(t => t.FileType == fileType);
            if (fileExtensionTable == null)
            {
                return "";
            }
            return fileExtensionTable.SaveFileStart;
        }

        public static string GetFileTypeString(this EnumManager.FileType fileType)
        {
            var fileExtensionTable = EnumManager.FileExtensionTable.FirstOrDefault(t => t.FileType == fileType);
            if (fileExtensionTable == null)
            {
                return "";
            }
            return fileExtensionTable.DisplayString;
        }

        public static string GetFileTypeIconResource(this EnumManager.FileType fileType)
        {
            var fileExtensionTable = EnumManager.FileExtensionTable.FirstOrDefault(t => t.FileType == fileType);
            if (fileExtensionTable == null)
            {
                return "";
            }
            return fileExtensionTable.SVGIconResource;
        }

        public static string GetFileTypeIconResourceWithFilter(this EnumManager.FileType fileType)
        {
            var fileExtensionTable = EnumManager.FileExtensionTable.FirstOrDefault(t => t.FileType == fileType);
            if (fileExtensionTable == null)
            {
                return "";
            }
            return fileExtensionTable.SVGIconResourceWithFilter;
        }

        /// <summary>
        /// As an iterator method, this does no work until the result is enumerated.
        /// </summary>
        public static IEnumerable<FileItemModel> OSAFileFilter(this IEnumerable<FileItemModel> source, EnumManager.FileType fileType)
        {
            bool isFilter = true;
            var filters = EnumManager.FileExtensionTable.FirstOrDefault(t => t.FileType == fileType).DisplayFileExtensions;
            if (filters == null)
            {
                isFilter = false;
            }
            else
            {
                // A pattern ending in ".*" matches every extension, so it turns filtering off and
                // every item is returned.
                if (filters.Any(f => f.EndsWith(".*")))
                {
                    isFilter = false;
                }
            }
            if (isFilter)
            {
                // Normalized to the form stored in FileItemModel.Extension; for example "*.csv"
                // becomes ".CSV" and ".dat" becomes ".DAT". The Select is lazy and runs again on
                // each Contains below.
                filters = filters.Select(f => f.StartsWith("*.") ? f.Remove(0, 1).ToUpper() : f.ToUpper());
            }
            foreach (var fileInfo in source)
            {
                if (!isFilter)
                {
                    yield return fileInfo;
                    continue;
                }
                // Folders pass whenever filtering is on.
                if (fileInfo.IsDirectory)
                {
                    yield return fileInfo;
                    continue;
                }
                // A matching extension is not enough, because the item must also carry the flag
                // for the chosen type, which InitFileListData sets from the file content. A .CSV
                // data file is therefore dropped from the trace filter, and files whose extension
                // is not listed are dropped.
                if (filters.Contains(fileInfo.Extension.ToUpper()))
                {
                    switch (fileType)
                    {
                        case EnumManager.FileType.FILE_TRACE:
                            if (fileInfo.IsOsaTraceFile)
                            {
                                yield return fileInfo;
                            }
                            break;
                        case EnumManager.FileType.FILE_DATA:
                            if (fileInfo.IsOsaDataFile)
                            {
                                yield return fileInfo;
                            }
                            break;
                        case EnumManager.FileType.FILE_SETTING:
                            if (fileInfo.IsOsaSettingFile)
                            {
                                yield return fileInfo;
                            }
                            break;
                        case EnumManager.FileType.FILE_TRACE_ALL:
                            if (fileInfo.IsOsaAllTraceFile)
                            {
                                yield return fileInfo;
                            }
                            break;
                        case EnumManager.FileType.FILE_PROGRAM:
                            if (fileInfo.IsOsaProgramFile)
                            {
                                yield return fileInfo;
                            }
                            break;
                        case EnumManager.FileType.FILE_LOGGING:
                            if (fileInfo.IsOsaLoggingFile)
                            {
                                yield return fileInfo;
                            }
                            break;
                        // For any other file type, every item whose extension matches is kept.
                        default:
                            yield return fileInfo;
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Unlisted sort values fall back to ascending file name. OrderBy and OrderByDescending are
        /// stable, so items with equal keys keep their source order.
        /// </summary>
        public static IEnumerable<FileItemModel> OSAFileSort(this IEnumerable<FileItemModel> source, EnumManager.SortType sortType)
        {
            switch (sortType)
            {
                case EnumManager.SortType.SORT_TYPE_DESCENDING:
                    // The type sort uses the upper-cased extension stored in each item.
                    return source.OrderByDescending(f => f.Extension);
                case EnumManager.SortType.SORT_DATE_DESCENDING:
                    return source.OrderByDescending(f => f.UpdateTime);
                case EnumManager.SortType.SORT_LABEL_DESCENDING:
                    return source.OrderByDescending(f => f.Label);
                case EnumManager.SortType.SORT_NAME_DESCENDING:
                    return source.OrderByDescending(f => f.FileName);
                case EnumManager.SortType.SORT_TYPE_ASCENDING:
                    return source.OrderBy(f => f.Extension);
                case EnumManager.SortType.SORT_DATE_ASCENDING:
                    return source.OrderBy(f => f.UpdateTime);
                case EnumManager.SortType.SORT_LABEL_ASCENDING:
                    return source.OrderBy(f => f.Label);
                case EnumManager.SortType.SORT_NAME_ASCENDING:
                default:
                    return source.OrderBy(f => f.FileName);
            }
        }
    }
}
