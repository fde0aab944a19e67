/*
 * Builds bundles by scanning a directory below the current working directory. A directory with no
 * subdirectories becomes one bundle made of its own files. A directory with subdirectories becomes
 * one bundle of every file beneath it only if it holds options.json; otherwise each subdirectory
 * is scanned in turn and files at that level are ignored. In each bundle, .meta files are skipped,
 * and options.json is parsed into Options instead of being listed as a resource.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using JsonFx.Json;

namespace SA.Resources.LocalDelayed
{
    public class BundleProvider: SA.Resources.BundleProvider
    {
        public BundleProvider(string remotePath, StringBuilder content) : base(remotePath, content)
        {}

        public override BundleCollection CreateBundleCollection()
        {
            BundleCollection bundleCollection = new BundleCollection();
            DirectoryInfo root = new DirectoryInfo(Environment.CurrentDirectory + Path.DirectorySeparatorChar + this._path);
            ProcessDirectory(root, bundleCollection);
            return bundleCollection;
        }

        private void ProcessDirectory(DirectoryInfo directory, BundleCollection bundles)
        {
            DirectoryInfo[] subdirs = directory.GetDirectories();
            FileInfo[] files = directory.GetFiles();

            if (subdirs.Length == 0)
            {
                if (files.Length > 0)
                {
                    // The bundle's root is the directory path relative to the working directory. A
                    // leaf directory with no files yields no bundle.
                    Bundle newBundle = new Bundle(directory.FullName.Replace(Environment.CurrentDirectory + Path.DirectorySeparatorChar, string.Empty));
                    foreach (FileInfo file in files)
                    {
                        if (file.Extension == ".meta") continue;
                        if (file.Name == "options.json")
                        {
                            newBundle.Options = ParseOptions(file);
                        }
                        else
                        {
                            
                            newBundle.AddResourceName(file.Name);
                        }
                    }
                    bundles.Add(newBundle);
                }
            }
            else
            {
                // Any options.json found deeper in the tree also sets Options, and the last one
                // read takes effect.
                if (files.Any(f => f.Name == "options.json"))
                {
                    FileInfo[] innerfiles = directory.GetFiles("*.*", SearchOption.AllDirectories);
                    Bundle newBundle = new Bundle(directory.FullName.Replace(Environment.CurrentDirectory + Path.DirectorySeparatorChar, string.Empty));
                    foreach (FileInfo file in innerfiles)
                    {
                        if (file.Extension == ".meta") continue;
                        if (file.Name == "options.json")
                        {
                            newBundle.Options = ParseOptions(file);
                        }
                        else
                        {
                            // Resource names keep their path below the bundle directory. Example:
                            // fx/sub/b.png under the bundle directory fx gives "sub/b.png" (with
                            // the platform's separator), which AddResourceName stores as asset
                            // "b".
                            string innerPath = file.FullName.Replace(directory.FullName, string.Empty).TrimStart('/', '\\');
                            newBundle.AddResourceName(innerPath);
                        }
                    }

                    bundles.Add(newBundle);
                }
                else
                {
                    foreach (DirectoryInfo dir in subdirs)
                    {
                        ProcessDirectory(dir, bundles);
                    }

                }
            }
        }

        private BundleOptions ParseOptions(FileInfo file)
        {
            var optionsJson = File.ReadAllText(file.FullName);
            return JsonReader.Deserialize<BundleOptions>(optionsJson);
        }
    }
}
