/*
 * Stores a client installation's environment, bundle, partner identifiers, locale and attribution
 * IDs as a MessagePack object, one integer key per property.
 */
using MessagePack;
using System;

namespace SA.Shared.Logic.Storable.UserLogic {
    [MessagePackObject]
    public sealed class InstallationData {
        /// <summary>
        /// Leaves every property at its default.
        /// </summary>
        public InstallationData() { }

        /// <summary>
        /// Keys 0 to 8 identify each property in stored data, so renumbering or reusing a key would
        /// make earlier serialized installations read into the wrong properties.
        /// </summary>
        [Key(0)]
        public ClientEnv ClientEnv {
            get;
            set;
        }

        [Key(1)]
        public ClientBundleId BundleId {
            get;
            set;
        }

        [Key(2)]
        public String PartnerId {
            get;
            set;
        }

        [Key(3)]
        public String LoginPartnerId {
            get;
            set;
        }

        [Key(4)]
        public String AdjustPartnerId {
            get;
            set;
        }

        [Key(5)]
        public String AdjustLoginPartnerId {
            get;
            set;
        }

        [Key(6)]
        public string Locale {
            get;
            set;
        }

        [Key(7)]
        public String AppsFlyerId {
            get;
            set;
        }

        [Key(8)]
        public String AdJustId {
            get;
            set;
        }
    }
}
