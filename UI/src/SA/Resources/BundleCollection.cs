/*
 * Indexes a set of bundles two ways: as the list of bundles and as a map from resource name to the
 * bundle that serves it. Add fills both views, and a resource name already claimed keeps its first
 * bundle while a warning is logged. The string-collection half of the interface only reads the
 * map, and its Add and Remove do nothing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace SA.Resources
{
    public class BundleCollection : ICollection<Bundle>, ICollection<string>
    {
        /// <summary>
        /// Resource name to owning bundle; the first bundle added with a given name wins.
        /// </summary>
        private readonly Dictionary<string, Bundle> _resourceNameToBundleAssociations =
            new Dictionary<string, Bundle>();

        private readonly List<Bundle> _bundles = new List<Bundle>();

        /// <summary>
        /// Returns null rather than throwing when no bundle lists the resource.
        /// </summary>
        internal Bundle this[string resName]
        {
            get
            {
                if (_resourceNameToBundleAssociations.ContainsKey(resName))
                {
                    return _resourceNameToBundleAssociations[resName];
                }

                return null;
            }
        }

        /// <summary>
        /// Linear search by bundle name that returns the first match, or null.
        /// </summary>
        internal Bundle GetBundleByName(string name)
        {
            foreach (var bundle in _bundles)
            {
                if (bundle.Name == name)
                {
                    return bundle;
                }
            }

            return null;
        }

        /// <summary>
        /// One "resource : bundle name" line per mapped resource.
        /// </summary>
        public override string ToString()
        {
            string result = string.Empty;

            foreach (var resourceNameToBundleAssociation in _resourceNameToBundleAssociations)
            {
                result += resourceNameToBundleAssociation.Key + " : " + resourceNameToBundleAssociation.Value.Name
                          + Environment.NewLine;
            }

            return result;
        }

        #region ICollection<string> Members

        IEnumerator<string> IEnumerable<string>.GetEnumerator()
        {
            return _resourceNameToBundleAssociations.Keys.GetEnumerator();
        }

        #endregion

        #region ICollection<Bundle> Members

        public IEnumerator<Bundle> GetEnumerator()
        {
            return _bundles.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public void Add(Bundle item)
        {
            // The same bundle instance is added at most once.
            if (_bundles.Contains(item))
            {
                return;
            }

            _bundles.Add(item);
            foreach (var resourceName in item.Resources)
            {
                if (_resourceNameToBundleAssociations.ContainsKey(resourceName))
                {
                    Debug.LogWarning("bundle " + item.Name + " include resource which already exist. resource name: " + resourceName);
                    continue;
                }

                _resourceNameToBundleAssociations.Add(resourceName, item);
            }
        }

        [Obsolete("Use Add(Bundle bundle) for initialize structure")]
        public void Add(string item)
        {
        }

        public void Clear()
        {
            // Each bundle disposes its handed-out resources and unloads before the collection
            // forgets it.
            foreach (var bundle in _bundles)
            {
                bundle.Clear();
            }

            _resourceNameToBundleAssociations.Clear();
            _bundles.Clear();
        }

        public bool Contains(string item)
        {
            return _resourceNameToBundleAssociations.ContainsKey(item);
        }

        public void CopyTo(string[] array, int arrayIndex)
        {
            _resourceNameToBundleAssociations.Keys.CopyTo(array, arrayIndex);
        }

        [Obsolete("Use Remove(Bundle bundle) for remove")]
        public bool Remove(string item)
        {
            return false;
        }

        public bool Contains(Bundle item)
        {
            return _bundles.Contains(item);
        }

        public void CopyTo(Bundle[] array, int arrayIndex)
        {
            _bundles.CopyTo(array, arrayIndex);
        }

        public bool Remove(Bundle item)
        {
            if (!_bundles.Contains(item))
            {
                return false;
            }

            _bundles.Remove(item);

            // Removes each of the bundle's resource names from the map, whichever bundle the entry
            // points to.
            foreach (var resourceName in item.Resources)
            {
                _resourceNameToBundleAssociations.Remove(resourceName);
            }

            return true;
        }

        public int Count
        {
            get { return _bundles.Count; }
        }

        /// <summary>
        /// The string view counts mapped resource names, while the public Count counts bundles.
        /// </summary>
        int ICollection<string>.Count
        {
            get { return _resourceNameToBundleAssociations.Count; }
        }

        public bool IsReadOnly
        {
            get { return true; }
        }

        #endregion

        /// <summary>
        /// Sums Version times Size over all bundles, e.g. versions 2 and 3 with sizes 100 and 50
        /// give 2*100 + 3*50 = 350.
        /// </summary>
        public long Hash()
        {
            long hash = 0;

            foreach (var bundle in _bundles)
            {
                hash += bundle.Version * bundle.Size;
            }

            return hash;
        }
    }
}
