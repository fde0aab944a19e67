/*
 * Static wrappers over System.IO that never throw for a missing path. Reads and single-file
 * removals first go through CheckFileExists, so a null, empty or absent path gives null or does
 * nothing. Saves first create the parent folder and turn null data into an empty file.
 */
using System;
using System.IO;
using System.Text;

namespace Core.Storage
{
    /// <summary>
    /// File access for the client's own data (caches, downloaded map, params) under the
    /// persistent data path. Text is UTF-8. Reads of missing files return null; removals of
    /// missing files do nothing.
    /// </summary>
    public static class AppFilesAccessor
    {
        public static bool CheckFileExists(string path)
        {
            return !string.IsNullOrEmpty(path) && File.Exists(path);
        }

        public static void CreateDirectoryIfNotExist(string path)
        {
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
        }

        public static int FilesCountInDirectory(string path)
        {
            // Only files directly inside the folder are counted; subfolders and their contents are
            // not, and a missing folder gives 0.
            return Directory.Exists(path) ? Directory.GetFiles(path).Length : 0;
        }

        public static byte[] ReadBytes(string path)
        {
            return CheckFileExists(path) ? File.ReadAllBytes(path) : null;
        }

        public static string ReadString(string path)
        {
            return CheckFileExists(path) ? File.ReadAllText(path, Encoding.UTF8) : null;
        }

        public static void SaveBytes(string path, byte[] data)
        {
            CreateParentDirectory(path);
            // An existing file is overwritten; null data becomes a zero-length file instead of an
            // exception.
            File.WriteAllBytes(path, data ?? new byte[0]);
        }

        public static void SaveString(string path, string text)
        {
            CreateParentDirectory(path);
            // Encoding.UTF8 writes a byte order mark, which ReadString's UTF-8 read drops again.
            File.WriteAllText(path, text ?? string.Empty, Encoding.UTF8);
        }

        public static void RemoveFile(string path)
        {
            if (CheckFileExists(path))
            {
                File.Delete(path);
            }
        }

        /// <summary>
        /// Deletes the files and folders inside path; the folder itself stays. A file that cannot
        /// be deleted (in use) is skipped.
        /// </summary>
        public static void RemoveFilesInDirectory(string path)
        {
            if (!Directory.Exists(path))
            {
                return;
            }

            // Files go first and subfolders after; any exception on one entry is logged as a
            // warning and the loop moves on to the next.
            foreach (var file in Directory.GetFiles(path))
            {
                try
                {
                    File.Delete(file);
                }
                catch (Exception e)
                {
                    uLogger.Log("Can't delete " + file + ": " + e.Message, uLogLevel.Warning);
                }
            }

            foreach (var directory in Directory.GetDirectories(path))
            {
                try
                {
                    // The true flag removes the subfolder with everything in it; a failure there
                    // is logged the same way.
                    Directory.Delete(directory, true);
                }
                catch (Exception e)
                {
                    uLogger.Log("Can't delete " + directory + ": " + e.Message, uLogLevel.Warning);
                }
            }
        }

        private static void CreateParentDirectory(string path)
        {
            // For "cache/a.txt" this is "cache"; a bare name such as "a.txt" gives an empty
            // string, so no folder is created.
            var directory = Path.GetDirectoryName(path);
            if (!string.IsNullOrEmpty(directory))
            {
                CreateDirectoryIfNotExist(directory);
            }
        }
    }
}
