/*
 * Maps each client bundle id to its identifier string and back. Both dictionaries are filled from
 * one pair table in the static constructor, so the two directions stay consistent. An unknown id
 * yields null, and an unknown string yields ClientBundleId.None.
 */
using System.Collections.Generic;
using SA.Common;
using SA.Shared.Logic.Storable.UserLogic;

namespace SA.Shared.Logic.Modules.UserLogic
{
    public static class ClientBundleIdStore
    {
		private static readonly Dictionary<ClientBundleId, string> BundleIdToString;
		private static readonly Dictionary<string, ClientBundleId> StringToBundleId;

	    static ClientBundleIdStore()
		{
			// Ids and strings in this table must both be unique, because Dictionary.Add throws on
			// a duplicate key and that would fail type initialization.
			var bundleIdToStringArray = new[]
			{
				new KeyValuePair<ClientBundleId, string>(ClientBundleId.GoogleGlobalStrategy, "ru.peltelix.GlobalStrategy"),
				new KeyValuePair<ClientBundleId, string>(ClientBundleId.GoogleMmoStrategy, "ru.peltelix.MMOStrategy"),
				new KeyValuePair<ClientBundleId, string>(ClientBundleId.GoogleMmoRts, "ru.peltelix.MMORTS"),
				new KeyValuePair<ClientBundleId, string>(ClientBundleId.AppleStellarAge, "ru.peltelix.StellarAge")
			};

			BundleIdToString = new Dictionary<ClientBundleId, string>(bundleIdToStringArray.Length);
			StringToBundleId = new Dictionary<string, ClientBundleId>(bundleIdToStringArray.Length);

	        foreach (var pair in bundleIdToStringArray)
	        {
				BundleIdToString.Add(pair.Key, pair.Value);
				StringToBundleId.Add(pair.Value, pair.Key);
	        }
		}

		public static string GetString(ClientBundleId bundleId)
                    => BundleIdToString.GetValueOrDefault(bundleId, null);

	    public static ClientBundleId GetBundleId(string bundleIdString)
	                => StringToBundleId.GetValueOrDefault(bundleIdString, ClientBundleId.None);
	}
}
