/*
 * Plain description of one bundle: name, location, version, checksum, listed resource names,
 * options and size; subclasses fill the protected setters.
 */
using System.Collections.Generic;

namespace SA.Resources
{
    public class BundleInfo
    {
        public BundleInfo()
        {
        }

        public string Name { get; protected set; }

        public string Url { get; protected set; }

        public int Version { get; protected set; }

        public string Md5 { get; protected set; }

        public List<string> Resources { get; protected set; }

        public BundleOptions Options { get; set; }

        public long Size { get; set; }
    }
}
