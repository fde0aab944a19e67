/*
 * Resolves ids against two string tables, checking the common collection first and then the system
 * collection, always by lowercased id.
 */
namespace QUATELOR.Localization
{
    public class StringsLibrary
    {
        private NStringsCollection _systemCollection;

        private NStringsCollection _commonCollection;

        /// <summary>
        /// Only the system collection is set here; the common collection stays null until
        /// SetCommonCollection is called.
        /// </summary>
        public StringsLibrary(NStringsCollection systemCollection)
        {
            _systemCollection = systemCollection;
        }

        public void SetSystemCollection(NStringsCollection systemCollection)
        {
            _systemCollection = systemCollection;
        }

        public void SetCommonCollection(NStringsCollection commonCollection)
        {
            _commonCollection = commonCollection;
        }

        public bool Has(string id)
        {
            // Null or empty ids are never found; Get returns an empty string for them.
            if (string.IsNullOrEmpty(id))
            {
                return false;
            }

            var lowId = id.ToLower();
            bool hasCommon = Has(lowId, _commonCollection);
            return hasCommon || Has(lowId, _systemCollection);
        }

        private bool Has(string id, NStringsCollection collection)
        {
            if (string.IsNullOrEmpty(id) || collection == null)
                return false;

            var lowId = id.ToLower();
            return collection.Values.ContainsKey(lowId);
        }

        public string Get(string id)
        {
            if (string.IsNullOrEmpty(id))
            {
                return string.Empty;
            }

            var lowId = id.ToLower();

            // When both tables hold the id, the common collection's text wins.
            if (_commonCollection != null && _commonCollection.Values.ContainsKey(lowId))
            {
                return _commonCollection.Values[lowId];
            }

            if (_systemCollection.Values.ContainsKey(lowId))
            {
                return _systemCollection.Values[lowId];
            }

            // A missing id is returned as-is while no common collection is loaded, and as an empty
            // string once one is loaded.
            if (_commonCollection == null)
            {
                return id;
            }

            return string.Empty;
        }
    }
}
