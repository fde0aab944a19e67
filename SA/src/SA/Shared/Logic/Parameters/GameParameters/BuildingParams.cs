/*
 * Describes a building's parameters on top of the prerequisite data: a specialization and a map of
 * boost values keyed by boost type, stored as untyped objects. Equality and hashing extend the
 * base versions with these two members. Boost values are read either raw or through a generic
 * accessor that converts the stored object to the requested type, throwing when a value is missing
 * for a non-nullable request or cannot be converted.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using SA.Common;
using UnityEngine;

namespace SA.Shared.Logic.Parameters.GameParameters
{
    public class BuildingParams : PrerequisitesParams
    {
        public Dictionary<BoostTypes, object> BuildingBoosts = new Dictionary<BoostTypes, object>();

        #region Main

        public BuildingParams()
        {
            // Marks new instances as buildings; the inherited Class setter can still change it
            // later.
            this.Class = EntityType.Building;
        }

        public SpecializationType Specialization { get; set; }

        public enum SpecializationType
        {
            Unknown,
            Radar,
            Miner,
            Storage,
            StarGate,
            Corporation,
            BuildingBooster,
            UnitManufacturer,
            TechDeveloper,
            TWC,
            MCC,
            Bunker,
            CyberPlant,
            AnsibleRing,
            Base,
            BlackMarketSelling,
            Compressor,
            CrateUnitsFactory,
            Defense,
            DreadnoughtProduction,
            EscortSpaceDocks,
            Espionage,
            Fleet,
            HallOfPower,
            HarmonizerStationRing,
            Infiltration,
            MetalMine,
            Research,
            ShipyardBCIIP,
            ShipyardPCITI,
            Smuggling,
            Spaceport,
            Teleport,
            Turret,
            Twc,
            UnitProductionHBunker,
            UnitProductionOnPlanet,
            UnitsFactory,
            WarpBeacon,
            WeaponFacility,
            WorkshopRepair,
            repair_shop,
        }
        #endregion
        
        #region Logic
        public override bool Equals(object obj)
        {
            // The inherited comparison runs first, so a building only equals another whose base
            // fields also match.
            if (!base.Equals(obj))
            {
                return false;
            }

            if (!(obj is BuildingParams other))
            {
                return false;
            }

            return other.Specialization == this.Specialization
                && this.BuildingBoosts.DictionaryEqual(other.BuildingBoosts);
        }

        public override int GetHashCode()
        {
            var hash = base.GetHashCode();
            
            hash = 7 * hash + this.Specialization.GetHashCode();

            // The dictionary is a public field that can be replaced with null, so it is checked
            // before enumeration.
            if (this.BuildingBoosts != null)
            {
                foreach (var entry in this.BuildingBoosts)
                {

                    hash = 7 * hash + entry.Key.GetHashCode();

                    // Null values are skipped, so such an entry adds only its key to the hash.
                    if (entry.Value != null)
                    {
                        hash = 7 * hash + entry.Value.GetHashCode();
                    }
                }
            }

            return hash;
        }

        public object GetBuildingBoostValue(BoostTypes type)
        {
            // An absent key yields null, which the generic overload treats as a missing value.
            return this.BuildingBoosts.GetValueOrDefault(type, null);
        }

        /// <summary>
        /// Resolution order: a missing value returns default for a Nullable request and throws
        /// otherwise, reference types included; an exact runtime match is returned as is; long goes
        /// through Convert.ToInt64; double and float use ChangeType with the invariant culture;
        /// other primitives pass through Int64; any other target type throws. For example, a stored
        /// long 5 requested as int? resolves the underlying int and comes back as 5.
        /// </summary>
        public T GetBuildingBoostValue<T>(BoostTypes boostType)
        {
            var boostValue = this.GetBuildingBoostValue(boostType);

            var underlyingType = Nullable.GetUnderlyingType(typeof(T));
            if (boostValue == null)
            {
                if (underlyingType != null)
                {
                    return default(T);
                }
                else
                {
                    throw new Exception($"Missing value for {boostType}");
                }
            }

            if (boostValue is T t)
            {
                return t;
            }

            var type = underlyingType ?? typeof(T);
            if (type == typeof(long))
            {
                return (T)(object)Convert.ToInt64(boostValue);
            }

            if (type.IsPrimitive)
            {
                if (type == typeof(double) || type == typeof(float))
                {
                    return (T) Convert.ChangeType(boostValue, type, CultureInfo.InvariantCulture);
                }

                // Other primitives go through Int64 first, so fractions are rounded and values
                // too large for the target type throw OverflowException; for example 2.6 requested
                // as int gives 3.
                var longValue = Convert.ToInt64(boostValue);
                return (T) Convert.ChangeType(longValue, type, CultureInfo.InvariantCulture);
            }

            throw new Exception($"Json type missmatch for type: {boostType}. Requested type {type} but the object type is {boostValue.GetType()}");
        }
        #endregion
    }
}
