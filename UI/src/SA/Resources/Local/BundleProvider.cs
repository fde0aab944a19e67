/*
 * Builds bundles from a folder tree under the current working directory. A folder without
 * subfolders becomes one bundle of its file names. A folder with subfolders becomes one bundle
 * only if it holds options.json; its resources are then all files below it, named by their path
 * relative to that folder. Any other folder is searched recursively.
 */
using System.IO;
using System.Linq;
using System.Text;
using JsonFx.Json;

namespace SA.Resources.Local
{
    public class BundleProvider : SA.Resources.BundleProvider
    {
        public BundleProvider(string remotePath, StringBuilder content) : base(remotePath, content)
        {
        }

        public override BundleCollection CreateBundleCollection()
        {
            var bundles = new BundleCollection();

            // The path is resolved against the process's current directory, not the executable's
            // location.
            var resourceDirectoryRoot = new DirectoryInfo(System.Environment.CurrentDirectory + Path.DirectorySeparatorChar + _path);
            ProcessDirectory(resourceDirectoryRoot, bundles);
            
            return bundles;
        }

        private void ProcessDirectory(DirectoryInfo directory, BundleCollection bundles)
        {
            var dirs = directory.GetDirectories();
            var allFiles = directory.GetFiles();
            // Empty leaf folders produce no bundle.
            if (dirs.Length == 0)
            {
                if (allFiles.Length > 0)
                {
                    // The bundle is named by its folder path relative to the current directory.
                    var local = new Bundle(directory.FullName.Replace(System.Environment.CurrentDirectory + Path.DirectorySeparatorChar, string.Empty));

                    foreach (var file in allFiles)
                    {
                        // Unity .meta files are never resources.
                        if (file.Extension == ".meta")
                        {
                            continue;
                        }

                        if (file.Name == "options.json")
                        {
                            local.Options = ParseOptions(file);
                        }
                        else
                        {
                            local.AddResourceName(file.Name);
                        }
                    }

                    bundles.Add(local);
                }
            }
            else if (allFiles.Any(f => f.Name == "options.json"))
            {
                // Every options.json at any depth is parsed, and each replaces the previous value.
                var allFilesInDir = directory.GetFiles("*.*", SearchOption.AllDirectories);
                var local = new Bundle(directory.FullName.Replace(System.Environment.CurrentDirectory + Path.DirectorySeparatorChar, string.Empty));

                foreach (var file in allFilesInDir)
                {
                    if (file.Extension == ".meta")
                    {
                        continue;
                    }

                    if (file.Name == "options.json")
                    {
                        local.Options = ParseOptions(file);
                    }
                    else
                    {
                        // Relative name with leading separators trimmed, e.g. folder "ui" holding
                        // "ui/small/a.png" gives "small/a.png".
                        string name = file.FullName.Replace(directory.FullName, string.Empty).TrimStart('/', '\\');
                        local.AddResourceName(name);
                    }
                }

                bundles.Add(local);
            }
            else
            {
                // Files directly inside a folder that has subfolders but no options.json are not
                // added.
                foreach (var dirInfo in dirs)
                {
                    ProcessDirectory(dirInfo, bundles);
                }
            }
        }

        private BundleOptions ParseOptions(FileInfo file)
        {
            var options = File.ReadAllText(file.FullName);
            // The file is deserialized as JSON into BundleOptions.
            return JsonReader.Deserialize<BundleOptions>(options);
        }
    }
}
