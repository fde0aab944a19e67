/*
 * Numeric codes that say why a command failed, with None as the one value that means no error.
 * Codes are grouped by area into numbered blocks: general, session, system, galaxy, params, item,
 * building, construction, research, unit, flight, timeline, quest, bunker, fleet, TWC, resources,
 * corporation, rally, tutorial and others. A new code belongs in the block of its area. Almost
 * every value is written out, so moving those members keeps their numbers. The trailing members
 * count on from 3310, so their numbers depend on their position.
 */
namespace SA.Shared.Logic.Commands.Results {
    public enum ErrorCode {
        /// <summary>
        /// Zero is both the enum default and the only code VoidResult counts as success. Its
        /// ErrorCode-to-VoidResult conversion turns any other code into a Failed result.
        /// </summary>
        None = 0,
        Unknown = 1,
        Timeout = 2,
        TokenInvalid = 3,
        ParameterNotProvided = 4,

        /// <summary>
        /// Session and version codes sit at 10–11, separate from the 1–4 general codes.
        /// </summary>
        InvalidSessionState = 10,
        ServerVersionMissmatch = 11,

        System_ExceptionUnhandled = 100,
        System_UserNotFound = 101,
        System_CommandsQueueClearing = 102,

        Galaxy_PlanetNull = 200,
        Galaxy_HomePlanetNull = 201,
        Galaxy_EntityNull = 202,
        /// <summary>
        /// Teleport failures have their own 220 sub-block inside the 200 galaxy range.
        /// </summary>
        Galaxy_Teleport_Failed = 220,
        Galaxy_Teleport_NoTeleportItem = 221,
        Galaxy_Teleport_HasFlights = 222,
        Galaxy_Teleport_SourceAndTargetAreTheSame = 223,
        Galaxy_Teleport_SourceInvalid = 224,
        Galaxy_Teleport_SourceDoesNotBelongToUser = 225,
        Galaxy_Teleport_TargetInvalid = 226,
        Galaxy_Teleport_TargetNotEmpty = 227,
        Galaxy_Teleport_Aggressor = 228,

        Params_Null = 300,
        Params_NullNext = 301,

        /// <summary>
        /// This code shares the 300 block with the Params codes and takes the next number after
        /// them.
        /// </summary>
        PrerequisitesMismatch = 302,

        Item_Null = 400,
        Item_Zero = 401,
        Item_InvalidCount = 402,
        Item_NotShopItem = 403,
        Item_Unlisted = 404,

        /// <summary>
        /// Shield and Chest codes continue the item numbering at 405–408 instead of opening blocks
        /// of their own, so the next item code cannot reuse 405.
        /// </summary>
        Shield_UnderAttack = 405,
        Shield_Aggressor = 406,

        Chest_NotInCorporation = 407,
        Chest_LowRank = 408,

        Building_Null = 500,
        Building_AlreadyBuilt = 501,
        Building_Busy = 502,

        Construction_Null = 520,
        Construction_NoFreeSlots = 521,
        Construction_BuffSlotExpiresSooner = 522,
        Construction_AlreadyInProgress = 523,

        Research_Null = 600,
        Research_ParamsNull = 601,
        Research_InvalidLevel = 602,
        Research_AlreadyInProgress = 603,
        Research_NoFreeSlots = 604,
        Research_BuffSlotExpiresSooner = 605,
        Research_BuildingUnderConstruction = 606,

        Unit_Null = 700,
        Unit_Zero = 701,
        Unit_ProductionNull = 702,
        Unit_NullOrEmptyId = 703,
        Unit_NotEnough = 704,
        Unit_NoFreeSlots = 705,
        Unit_BuffSlotExpiresSooner = 706,
        Unit_InvalidCount = 707,
        Unit_NoBuilding = 708,
        Unit_QueueLimit = 709,
        Unit_TooMuch = 710,
        Unit_NotActivated = 711,
        Unit_BuildingUnderConstruction = 712,

        ManualApplicableEntity_NotFound = 750,

        Premium_NotEnough = 800,

        Flight_StatusInvalid = 900,
        Flight_NotFound = 901,
        Flight_FleetCountLimitReached = 902,
        Flight_FleetVolumeLimitReached = 903,
        Flight_SpyLimitReached = 904,
        Flight_TargetSameAsHome = 905,
        Flight_PlanetIdInvalid = 906,
        Flight_TargetCannotBeAttacked = 907,
        Flight_InappropriateUnits = 908,
        Flight_InappropriateTarget = 909,
        Flight_TargetIsUnderShield = 910,
        Flight_TargetPowerIsNotInRange = 911,
        Flight_NotAllowedWhileBeingTeleported = 912,
        Flight_MissionNotSupported = 913,
        Flight_TargetNotAvailable = 914,
        Flight_CantReturnFromNpc = 915,

        Colonization_LimitReached = 1000,
        Colonization_Unsupported = 1001,

        Timeline_Null = 1100,
        Timeline_IsDone = 1101,
        Timeline_NotRunning = 1102,
        Timeline_NotFound = 1103,
        Timeline_InvalidId = 1104,
        Timeline_Uninited = 1105,

        /// <summary>
        /// Timeline entity lookup uses 1150, apart from the 1100–1105 timeline codes.
        /// </summary>
        Timeline_EntityNotFound = 1150,

        Quest_Null = 1200,
        Quest_AlreadyRewarded = 1201,
        Quest_NotCompletedYet = 1202,
        Quest_CannotGetReward = 1203,

        /// <summary>
        /// Quest dependency codes start a separate 1300 block after the 1200 quest codes.
        /// </summary>
        Quest_TriedToAddUnnecessaryDependency = 1300,
        Quest_TriedToAddExistingDependency = 1301,

        Bunker_NoUnitWithIdFoundInBase = 1400,
        Bunker_NotEnoughUnitsWithIdFoundInBase = 1401,
        Bunker_CantSendDefenseUnitToBunker = 1402,
        Bunker_NoUnitWithIdFoundInBunker = 1403,
        Bunker_NotEnoughUnitsWithIdFoundInBunker = 1404,
        Bunker_NotEnoughSpaceInBunker = 1405,
        Bunker_UnitsToAddEmpty = 1406,
        Bunker_UnitsToRemoveEmpty = 1407,

        Fleet_Null = 1500,
        Fleet_UnitNull = 1501,
        Fleet_UnitsNull = 1502,
        Fleet_UnitNotFound = 1503,
        Fleet_UnitParamsIsNullWhileTryingToAdd = 1504,
        Fleet_UnitToRemoveIsNull = 1505,
        Fleet_UnitParamsToRemoveIsNull = 1506,
        Fleet_UnitCountInvalid = 1507,
        Fleet_InvalidSpeedFactor = 1508,
        Fleet_InvalidResources = 1509,

        TWC_NotEnoughUnitsInWarp = 1600,
        TWC_RepairLimitReached = 1601,
        TWC_NoSlotAssociatedWithFlight = 1602,
        TWC_NotEnoughResources = 1603,
        TWC_SlotAlreadyUsed = 1604,
        TWC_NotEnoughCapacity = 1605,
        TWC_SlotIsEmpty = 1606,
        TWC_NoUnitMoved = 1607,
        TWC_RepairNotFound = 1608,
        TWC_PremiumSlotsLimit = 1609,
        TWC_PremiumSlotNotAvailable = 1610,
        TWC_NoUnitsToRepair = 1611,

        /// <summary>
        /// Resources_NotEnough is the only code in the 1700 block.
        /// </summary>
        Resources_NotEnough = 1700,

        Corporation_NullArguments = 2000,
        Corporation_AlreadyAMember = 2001,
        Corporation_AlreadyInAnotherCorporation = 2002,
        Corporation_RequestAlreadyPending = 2003,
        Corporation_PowerLimitNotMet = 2004,
        Corporation_RequirementsNotMet = 2005,
        Corporation_CouldNotCreateMessengerGroup = 2006,

        Corporation_NameTaken = 2007,
        Corporation_NameEmpty = 2008,
        Corporation_NameTooShort = 2009,
        Corporation_NameTooLong = 2010,
        Corporation_NameHasInvalidSymbols = 2011,
        Corporation_NameIsOffensive = 2012,
        Corporation_TagTaken = 2013,
        Corporation_TagEmpty = 2014,
        Corporation_TagTooShort = 2015,
        Corporation_TagTooLong = 2016,
        Corporation_TagHasInvalidSymbols = 2017,
        Corporation_TagIsOffensive = 2018,

        Corporation_DescripionTooLong = 2019,
        Corporation_BulletinTooLong = 2020,

        Corporation_CorporationNotFound = 2021,
        Corporation_MemberNotFound = 2022,
        Corporation_RequestNotFound = 2023,
        Corporation_Unauthorized = 2024,
        Corporation_NotAMember = 2025,
        Corporation_MembersLimit = 2026,
        Corporation_MustAssignNewLeader = 2027,

        Corporation_RankAlreadySet = 2028,

        Corporation_SelfKickNotAllowed = 2029,

        Corporation_TierOverMinLimit = 2030,
        Corporation_TierOverMaxLimit = 2031,
        Corporation_NotEnoughEfficiency = 2032,
        Corporation_CannotChangeOwnTier = 2033,
        Corporation_CannotClaimSalary = 2034,
        /// <summary>
        /// These two have no Corporation_ prefix but continue its numbering at 2035–2036.
        /// </summary>
        ReservedCorporationName = 2035,
        ReservedCorporationTag = 2036,


        Rally_RallyNotFound = 2100,
        Rally_MemberLimitReached = 2101,
        Rally_AlreadyDeployed = 2102,

        HardTutorial_NoTutorialSequenceFound = 3000,
        HardTutorial_UserAlreadyPassedTutorial = 3001,
        HardTutorial_TryingToFinishCompletedQuestAttackFakePirate = 3002,

        /// <summary>
        /// Bot_FailedAction continues the 3000 tutorial numbering at 3003 although it is not a
        /// tutorial code.
        /// </summary>
        Bot_FailedAction = 3003,

        RateUs_RewardAlreadyReceived = 3030,

        Messenger = 3050,
        MessengerNotConnected = 3051,

        InAppValidationFailed = 3100,
        PromoNotFound = 3101,

        UnableToUseCheats = 3200,
        CannotBanUsers = 3201,

        NoPresetSlot = 3250,

        NoBookmarkSlot = 3300,

        WrongSpeedUpType = 3310,
        /// <summary>
        /// From here values are implicit, each one more than the last. CloakUsedOnScreens is 3311
        /// and TargetIsInSafeZone is 3318. Inserting or reordering a member here renumbers every
        /// member after it.
        /// </summary>
        CloakUsedOnScreens,
        FlightDriveBlockedOnScreens,
        NotSupportedInEmptyMode,
        /// <summary>
        /// Ok has the value 3314, not 0, so converting it to a VoidResult gives a Failed result.
        /// </summary>
        Ok,
        PlayerIsInSafeZone,
        PromoPurchaseFailed,
        RestrictedFromProcessingBecauseOfSpecialBenefitCanXpireInProcess,
        TargetIsInSafeZone,
    }
}
