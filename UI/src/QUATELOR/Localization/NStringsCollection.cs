/*
 * One language's string table: a language code and a map from id to text, which StringsLibrary
 * queries with lowercased ids.
 */
using SA.Common.Collections;

namespace QUATELOR.Localization
{
    public class NStringsCollection
    {
        public string Language { get; set; }

        public SerializableDictionary<string, string> Values { get; set; }
    }
}
