/*
 * Recursive file-system helpers: collecting the files that match a pattern under a tree, and
 * pruning empty directories along with their .meta files.
 */
namespace RalveZa.Utils
{
    using System;
    using System.Collections.Generic;
    using System.IO;

    public class FileUtil
    {
        public static List<string> GetFilesRecursive(string path, string searchPattern, List<string> files = null)
        {
            // Process the list of files found in the directory.
            files = files != null ? files : new List<string>(Directory.GetFiles(path, searchPattern));
            // Recurse into subdirectories of this directory.
            try
            {
                // Errors listing subdirectories are caught and logged, and the files gathered so
                // far are returned; the top-level listing above is outside this try.
                var subDirs = Directory.GetDirectories(path);
                foreach (var subDir in subDirs)
                {
                    var allFiles = Directory.GetFiles(subDir, searchPattern);
                    foreach (var subFile in allFiles)
                        files.Add(subFile);
                    // Passing the list makes the recursive call skip listing subDir's own files
                    // again, since they were just added.
                    GetFilesRecursive(subDir, searchPattern, files);
                }
            }
            catch (Exception e) {
                Logger.Error (e.Message);
            }
            return files;
        }

        public static void DeleteEmptyDirectoriesRecursive(string path)
        {
            var subDirs = Directory.GetDirectories(path);
            foreach (var subDir in subDirs)
            {
                // Children are handled first, so a directory left empty by removing its
                // subdirectories is deleted too; the root passed in is never removed.
                DeleteEmptyDirectoriesRecursive(subDir);
                var files = Directory.GetFiles(subDir);
                var dirs = Directory.GetDirectories(subDir);
                if (files.Length == 0 && dirs.Length == 0)
                {
                    Directory.Delete(subDir);
                    File.Delete(subDir + ".meta");
                }
            }
        }
    }
}
