namespace SA.Shared.Logic.Parameters.GameParameters
{
    /// <summary>
    /// Boost codes are referenced from game parameters by number. Keep existing numbers and append
    /// new ones.
    /// </summary>
    public enum BoostTypes
    {
        Unknown = 0,
        Output = 1,
        Capacity = 2,
        Bank = 3,
        RadarRangeBoost = 4,
        UnitQTimeLimit = 5,
        BuildingBoost = 6,
        ScienceBoost = 7,
        TWCBoost = 8,
        FuelDiscount = 9,
        WarpCapacity = 10,
        WarpCooldown = 11,
        MineBoostMetal = 12,
        MineBoostPolymer = 13,
        /// <summary>
        /// AM pairs with the antimatter resource, next to Metal and Polymer.
        /// </summary>
        MineBoostAM = 14,
        HpBoost = 15,
        EspionageBoost = 16,
        EspionageResistanceBoost = 17,
        SettlementsCount = 18,
        DamageBoost = 19,
        SpeedUpUnits = 20,
        HidingCostsReduction = 21,
        ProductionTimeReduction = 22,
        DebrisRecycling = 23,
        PlanetShield = 24,
        FlightsLimit = 25,
        BuildingLimit = 26,
        TechLimit = 27,
        FleetBuildLimit = 28,
        FleetResourceCapacity = 29,
        TwcFleetPercent = 30,
        UnitUnlock = 31,
        BunkerResourceCapacityBoost = 32,
        StorageResourceCapacityBoost = 33,
        TwcRepairCapacity = 34,
        TwcSlotCount = 35,
        TwcPremiumSlot = 36,
        DefenseUnitsLimit = 37,
        BunkerFleetCapacity = 38,
        BunkerFleetCapacityBoost = 39,
        DefenseUnitsLimitBoost = 40,
        ShipUnitProductionLimit = 41,
        DefenseUnitProductionLimit = 42,
        ShipUnitProductionLimitBoost = 43,
        DefenseUnitProductionLimitBoost = 44,
        TWCRepairDiscount = 45,
        BuildingBonusSlot = 46,
        DefenseProductionBonusSlot = 47,
        FleetProductionBonusSlot = 48,
        ResearchesBonusSlot = 49,
        Leadership = 50,
        TwcRepairSpeed = 51,
    }
}
