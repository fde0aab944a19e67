/*
 * Helpers for the screens: formatting numbers and times, building localization keys for the names
 * and descriptions of game entities, buffs, resources, leagues and events, and building the sprite
 * names of common icons. Most methods are one-line wrappers that forward to ValueFormatHelper,
 * TimeFormatHelper or NLocaleSystem. A few steps add their own rules: null checks on Unity
 * objects, clamping negative values to zero, and skipping a label write when the value has not
 * changed. Locale keys keep the enum member's case. Icon names lower-case the variable part but
 * keep the SizeChart name as written.
 */
using System;
using System.Collections.Generic;
using Client.Helpers;
using QUATELOR.Common;
using QUATELOR.Common.Helpers;
using QUATELOR.Localization;
using SA.Shared.Client;
using SA.Shared.Logic.Modules.UserLogic.Items;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using SA.Shared.Logic.Parameters;
using SA.Shared.Logic.Parameters.GameParameters;
using SA.Shared.Logic.Storable.UserLogic;
using Resources = SA.Shared.Logic.Storable.UserLogic.Resources;
using UI.NScreens.LeagueScreen.Model;
using UnityEngine;

namespace UI.Helpers
{
    /// <summary>
    /// Shared UI helpers: number and time formatting (through <see cref="ValueFormatHelper"/> and
    /// <see cref="TimeFormatHelper"/>), localized names of game entities, buffs, resources, leagues and events, and
    /// the sprite names of the common icons. Locale keys are "Kind_Name_" + id style keys; sprite names are
    /// "common_icon_..." names with a size suffix from <see cref="SizeChart"/>.
    /// </summary>
    public static class CommonUIHelpers
    {
        /// <summary>
        /// Icon sizes; the name is the suffix of the sprite name.
        /// </summary>
        public enum SizeChart
        {
            XS,
            S,
            M,
            L
        }

        /// <summary>
        /// What kind of value a parameter row shows.
        /// </summary>
        public enum ValueType
        {
            /// <summary>
            /// Only Percent and VolumeUnit get a unit from GetValueMeasurementUnit; every other
            /// member gives an empty string.
            /// </summary>
            NotDetermined,
            Number,
            Percent,
            Text,
            Time,
            VolumeUnit,
            PassiveAbility,
        }

        /// <summary>
        /// A UTC reference point for DateTimeToUnix, so the seconds count from midnight of 1
        /// January 1970 UTC.
        /// </summary>
        private static readonly DateTime UnixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        #region GameObjects and labels

        /// <summary>
        /// Switches the object only when its state differs; a missing object is skipped.
        /// </summary>
        public static void SetActive(GameObject go, bool active)
        {
            // activeSelf reads only the object's own flag, not its parents'. An object hidden only
            // by an inactive parent still counts as active here, so SetActive(go, true) does not
            // touch it.
            if (go != null && go.activeSelf != active)
            {
                go.SetActive(active);
            }
        }

        /// <summary>
        /// A null component is skipped; otherwise the component's GameObject goes through the same
        /// change-only switch.
        /// </summary>
        public static void SetActive(Component component, bool active)
        {
            if (component != null)
            {
                SetActive(component.gameObject, active);
            }
        }

        /// <summary>
        /// A null label is ignored, so callers may pass optional labels.
        /// </summary>
        public static void SetLabel(UILabel label, string text)
        {
            if (label != null)
            {
                label.text = text;
            }
        }

        /// <summary>
        /// Writes a resource amount to the label only when it changed since the cached value.
        /// </summary>
        public static void SetResource(UILabel label, double value, ref double cachedValue)
        {
            // The difference must be below double.Epsilon, the smallest positive double, so only
            // identical values are skipped. A value equal to the starting cache, such as 0 against
            // a cache of 0, leaves the label's current text as it is.
            if (label == null || Math.Abs(value - cachedValue) < double.Epsilon)
            {
                return;
            }

            // The cache is updated only after a real write, through the caller's ref variable.
            cachedValue = value;
            // This goes through the double overload, so a negative amount is shown as zero.
            label.text = FormatResourceHandler(value);
        }

        #endregion

        #region Numbers and time

        /// <summary>
        /// Extension form of ValueFormatHelper.ReductFormat. noDecimal and startToShortFrom are
        /// passed on unchanged.
        /// </summary>
        public static string ReductValue(this double value, bool noDecimal = false, NFormatHelperEnums.NumberShorting startToShortFrom = NFormatHelperEnums.NumberShorting.Any)
        {
            return ValueFormatHelper.ReductFormat(value, noDecimal, startToShortFrom);
        }

        /// <summary>
        /// Digit grouping for whole numbers. The double overload below uses the matching double
        /// format.
        /// </summary>
        public static string DivideWithCommas(long value)
        {
            return ValueFormatHelper.ApplyFormatLong(value, NFormatHelperEnums.ValueFormatLong.DivideWithCommas);
        }

        public static string DivideWithCommas(double value)
        {
            return ValueFormatHelper.ApplyFormatDouble(value, NFormatHelperEnums.ValueFormatDouble.DivideWithCommas);
        }

        /// <summary>
        /// Powers use their own long format, Power, rather than the resource format.
        /// </summary>
        public static string PowerValueFormat(long power)
        {
            return ValueFormatHelper.ApplyFormatLong(power, NFormatHelperEnums.ValueFormatLong.Power);
        }

        /// <summary>
        /// The long overload passes negative values on as they are; only the double overload
        /// clamps.
        /// </summary>
        public static string FormatResourceHandler(long value)
        {
            return ValueFormatHelper.ApplyFormatLong(value, NFormatHelperEnums.ValueFormatLong.ReductResources);
        }

        public static string FormatResourceHandler(double value)
        {
            // Negative amounts are clamped before formatting, so -5 and 0 give the same text.
            return ValueFormatHelper.ApplyFormatDouble(Math.Max(0d, value), NFormatHelperEnums.ValueFormatDouble.ReductResources);
        }

        public static string TimeToString(TimeSpan time)
        {
            return TimeFormatHelper.ApplyFormatTime(time);
        }

        public static string TimeToString(TimeSpan time, NFormatHelperEnums.ValueFormatTime format)
        {
            return TimeFormatHelper.ApplyFormatTime(time, format);
        }

        /// <summary>
        /// The time is given in seconds.
        /// </summary>
        public static string TimeToString(this float seconds)
        {
            return TimeFormatHelper.ApplyFormatTime(seconds);
        }

        public static string TimeToString(float seconds, NFormatHelperEnums.ValueFormatTime format)
        {
            return TimeFormatHelper.ApplyFormatTime(seconds, format);
        }

        /// <summary>
        /// Seconds are narrowed to float before formatting, so very large values lose precision.
        /// </summary>
        public static string TimeToString(double seconds)
        {
            return TimeToString((float)seconds);
        }

        public static string TimeToString(double seconds, NFormatHelperEnums.ValueFormatTime format)
        {
            return TimeToString((float)seconds, format);
        }

        /// <summary>
        /// Remaining time of a running process; process false gives the plain duration format.
        /// </summary>
        public static string ProcessTimeToString(this TimeSpan remaining, bool process = true)
        {
            // An overdue process (for example -5 seconds remaining) is shown as zero rather than
            // as a negative time.
            if (remaining < TimeSpan.Zero)
            {
                remaining = TimeSpan.Zero;
            }

            // process true picks the Process time format; false picks Default.
            return TimeFormatHelper.ApplyFormatTime(remaining, process ? NFormatHelperEnums.ValueFormatTime.Process : NFormatHelperEnums.ValueFormatTime.Default);
        }

        public static int DateTimeToUnix(DateTime time)
        {
            // The time is converted to UTC first, so a local time and the same instant in UTC give
            // the same result. The int cast drops fractional seconds: 1970-01-01 00:01:30.9 UTC
            // gives 90.
            return (int)(time.ToUniversalTime() - UnixEpoch).TotalSeconds;
        }

        public static string GetValueMeasurementUnit(this ValueType type)
        {
            switch (type)
            {
                case ValueType.Percent:
                    return "%";
                case ValueType.VolumeUnit:
                    // Only the volume unit is localized; the percent sign is a literal.
                    return NLocaleSystem.GetString("common_volume_metrics");
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// A boost's own value is a plain amount: it carries no unit of its own.
        /// </summary>
        public static string GetBoostMeasurementUnit(this BoostTypes type)
        {
            return string.Empty;
        }

        #endregion

        #region Entity names

        public static string GetBuildingName(this string buildingId)
        {
            // The id is appended as given, so an id of "abc" looks up "Building_Name_abc". The
            // tech and unit keys below follow the same pattern.
            return NLocaleSystem.GetString("Building_Name_" + buildingId);
        }

        public static string GetTechName(this string techId)
        {
            return NLocaleSystem.GetString("Tech_Name_" + techId);
        }

        public static string GetUnitName(string unitId)
        {
            return NLocaleSystem.GetString("Unit_Name_" + unitId);
        }

        public static string GetUnitEngine(string unitId)
        {
            // Engine and weapon texts use separate key prefixes but the same unit id.
            return NLocaleSystem.GetString("Unit_Engine_" + unitId);
        }

        public static string GetUnitWeapon(string unitId)
        {
            return NLocaleSystem.GetString("Unit_Weapon_" + unitId);
        }

        /// <summary>
        /// Name of a building, technology or unit, by the entity's class.
        /// </summary>
        public static string GetEntityName(this EntityParams entity)
        {
            if (entity == null)
            {
                return string.Empty;
            }

            // Any other class falls back to the raw Id, so the name is never empty for a non-null
            // entity.
            switch (entity.Class)
            {
                case EntityParams.EntityType.Building:
                    return GetBuildingName(entity.Id);
                case EntityParams.EntityType.Technology:
                    return GetTechName(entity.Id);
                case EntityParams.EntityType.Unit:
                    return GetUnitName(entity.Id);
                default:
                    return entity.Id;
            }
        }

        /// <summary>
        /// Description of a building, technology or unit, by the entity's class.
        /// </summary>
        public static string GetEntityInfo(EntityParams entity)
        {
            if (entity == null)
            {
                return string.Empty;
            }

            // Unlike GetEntityName, an unknown class gives an empty description here, not the id.
            switch (entity.Class)
            {
                case EntityParams.EntityType.Building:
                    return NLocaleSystem.GetString("Building_Info_" + entity.Id);
                case EntityParams.EntityType.Technology:
                    return NLocaleSystem.GetString("Tech_Info_" + entity.Id);
                case EntityParams.EntityType.Unit:
                    return NLocaleSystem.GetString("Unit_Info_" + entity.Id);
                default:
                    return string.Empty;
            }
        }

        public static string GetEventTitle(EventType type)
        {
            // The enum member's name is appended with its case kept, so the key matches the member
            // exactly.
            return NLocaleSystem.GetString("Event_Title_" + type);
        }

        #endregion

        #region Buffs and benefits

        public static string GetBuffName(BoostTypes type)
        {
            return NLocaleSystem.GetString("Buff_Name_" + type);
        }

        public static string GetBuffDescription(BoostTypes type)
        {
            return NLocaleSystem.GetString("Buff_Info_" + type);
        }

        public static string GetBuffIconName(BoostTypes type)
        {
            // Icon names lower-case the enum name, while the Buff_Name_ and Buff_Info_ locale keys
            // above keep its case.
            return "common_icon_buff_" + type.ToString().ToLowerInvariant();
        }

        public static string GetBuffIconNameBySpecializationBuilding(BuildingParams.SpecializationType specialization)
        {
            // Specializations share the buff icon prefix, so a specialization and a boost with the
            // same lower-cased name resolve to the same sprite.
            return "common_icon_buff_" + specialization.ToString().ToLowerInvariant();
        }

        public static string GetBuffFrame(bool active)
        {
            return active ? "common_frame_buff_active" : "common_frame_buff";
        }

        /// <summary>
        /// Title of a benefit row, keyed to its boost type.
        /// </summary>
        public static Dictionary<string, BoostTypes> GetTitle(BoostTypes type)
        {
            // A single-entry map from the localized title to its boost type, so the caller gets
            // the text and its type together.
            return new Dictionary<string, BoostTypes> { { NLocaleSystem.GetString("Benefit_Title_" + type), type } };
        }

        /// <summary>
        /// Titles of a benefit with its value; a resources value is titled per resource later, through
        /// GetResourceTitle, so it gets the plain title here.
        /// </summary>
        public static Dictionary<string, BoostTypes> GetTitle(BoostTypes type, object value)
        {
            return GetTitle(type);
        }

        public static string GetResourceTitle(BoostTypes type, Resources.Type resourceType)
        {
            // The key joins both enum names, for example "Benefit_Title_" + type + "_" +
            // resourceType.
            return NLocaleSystem.GetString("Benefit_Title_" + type + "_" + resourceType);
        }

        public static string GetResourceTitle(string resourceId)
        {
            return NLocaleSystem.GetString("Common_Resource_" + resourceId);
        }

        public static string GetResourceDescription(string resourceId)
        {
            return NLocaleSystem.GetString("Common_Resource_Info_" + resourceId);
        }

        #endregion

        #region Leagues

        public static string GetTitle(LeagueParam league)
        {
            // A null league gives an empty string. Otherwise the key is built from LeagueName; the
            // abbreviation and adjective follow the same rule.
            return league == null ? string.Empty : NLocaleSystem.GetString("League_Name_" + league.LeagueName);
        }

        public static string GetAbbreviation(LeagueParam league)
        {
            return league == null ? string.Empty : NLocaleSystem.GetString("League_Abbreviation_" + league.LeagueName);
        }

        public static string GetAdjective(LeagueParam league)
        {
            return league == null ? string.Empty : NLocaleSystem.GetString("League_Adjective_" + league.LeagueName);
        }

        /// <summary>
        /// Rank of a power: the league a player of this power is in.
        /// </summary>
        public static UserScoreRangs GetCorporationRank(long power)
        {
            UserScoreRangs rank;
            // The rank text is parsed without regard to case. If it matches no member, the result
            // is default(UserScoreRangs), the enum's zero value.
            return Enum.TryParse(SocialNetworksHelper.GetRank(power), true, out rank) ? rank : default(UserScoreRangs);
        }

        #endregion

        #region Icons

        public static string GetIconResource(Resources.Type type, SizeChart size)
        {
            // The type name is lower-cased but the size keeps its enum name, so size S ends in
            // "_S".
            return "common_icon_resource_" + type.ToString().ToLowerInvariant() + "_" + size;
        }

        public static string GetIconResource(string resourceId, SizeChart size)
        {
            // A null id gives an empty middle part, for example "common_icon_resource__M".
            return "common_icon_resource_" + (resourceId ?? string.Empty).ToLowerInvariant() + "_" + size;
        }

        public static string GetIconPower(SizeChart size)
        {
            return "common_icon_power_" + size;
        }

        /// <summary>
        /// The size defaults to M; the rank part is lower-cased.
        /// </summary>
        public static string GetIconPower(UserScoreRangs rank, SizeChart size = SizeChart.M)
        {
            return "common_icon_power_" + rank.ToString().ToLowerInvariant() + "_" + size;
        }

        public static string GetIconPowerFrame(UserScoreRangs rank)
        {
            return "common_frame_power_" + rank.ToString().ToLowerInvariant();
        }

        public static string GetIconPowerLost(UserScoreRangs rank)
        {
            return "common_icon_power_lost_" + rank.ToString().ToLowerInvariant();
        }

        public static string GetIconVolume()
        {
            // The volume icon always uses the M size.
            return "common_icon_volume_" + SizeChart.M;
        }

        public static string GetIcon(ItemParams item)
        {
            // The item id is used as is, not lower-cased.
            return item == null ? string.Empty : "item_icon_" + item.Id;
        }

        public static string GetIconChest(string league, bool isShopItem, SizeChart size)
        {
            // Shop chests get "_shop_" before the size. A null league with isShopItem true and
            // size M gives "common_icon_chest__shop_M".
            return "common_icon_chest_" + (league ?? string.Empty).ToLowerInvariant() + (isShopItem ? "_shop_" : "_") + size;
        }

        public static string GetIconChest(LeagueParam league, bool isShopItem, SizeChart size)
        {
            // A null league is passed on as an empty name rather than null.
            return GetIconChest(league != null ? league.LeagueName : string.Empty, isShopItem, size);
        }

        /// <summary>
        /// Background sprite of an item of this grade; small picks the small frame.
        /// </summary>
        public static string GetItemGradeBackground(ItemGrade grade, bool small = true)
        {
            // small true adds "_s"; false adds "_l".
            return "common_item_bg_" + grade.ToString().ToLowerInvariant() + (small ? "_s" : "_l");
        }

        public static string GetGalaxyEntitySpriteName(GalaxyEntity entity)
        {
            // A null entity or a non-NPC entity gets the profile sprite.
            return entity != null && entity.IsNpc ? "common_icon_npc_station" : "common_icon_Profile_space";
        }

        #endregion

        #region Items

        public static uint GetItemCost(ItemParams item)
        {
            // A null item costs 0.
            return item != null ? item.Cost : 0u;
        }

        /// <summary>
        /// Name and description of a chest; corporate chests use the corporation keys. The description names the
        /// rank the chest asks for.
        /// </summary>
        public static TitleAndDescription GetTitleAndDescription(CustomChestItem chest)
        {
            // chest must not be null, since its IsCorporate flag is read below. The league name is
            // lower-cased to match the key.
            var league = InventoryHelper.GetLeague(chest).ToString().ToLowerInvariant();
            var kind = chest.IsCorporate ? "corporation_" : string.Empty;
            var title = NLocaleSystem.GetString("item_name_customchest_" + kind + league);
            // The localized info text is used as a format string; the display form of the chest's
            // required rank fills its first placeholder.
            var description = string.Format(NLocaleSystem.GetString("item_info_customchest_" + kind + league),
                LeagueHelper.GetDisplayRank(LeagueHelper.GetRequiredChestRank(chest)));
            return new TitleAndDescription(title, title, description);
        }

        #endregion
    }
}
