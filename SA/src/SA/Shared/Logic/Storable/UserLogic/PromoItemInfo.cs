/*
 * Pairs an item's parameters with a string-to-string map of in-app ids; it has no MessagePack
 * attributes.
 */
using System.Collections.Generic;
using SA.Shared.Logic.Parameters.GameParameters;

namespace SA.Shared.Logic.Storable.UserLogic {
    public class PromoItemInfo {
        public PromoItemInfo() { }

        public ItemParams Params { get; set; }
        public IDictionary<string, string> InAppIds { get; set; }
    }
}
