/*
 * Renders one row of a building or technology benefits list: a coloured title plus, depending on
 * which Setup overload is called, nothing, a preformatted value, a numeric boost value, or a
 * details button for new units. The numeric path runs Setup<T> into GetValueLabelText. That method
 * scales the current and previous-level values by the buff and formats the buffed value with its
 * unit. When a distinct, non-default previous value exists, it appends a green bracketed
 * difference built by GetDiffString. Integer values of currency-like value types show that
 * difference as a percentage via GetPercents, and all other values show an absolute difference.
 * The entity overload caches the entity and flag that the button handler, added in OnEnable and
 * cleared in OnDisable and Release, later passes to the subsequents screen.
 */
using GameParameters = SA.Shared.Logic.Parameters.GameParameters;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Client.Helpers;
using QUATELOR;
using QUATELOR.Common;
using QUATELOR.Common.Helpers;
using QUATELOR.Common.Helpers.NConstants;
using QUATELOR.Localization;
using QUATELOR.Screens;
using QUATELOR.Widgets.Buttons;
using SA.ExtensionMethods;
using SA.Shared.Logic.Parameters.GameParameters;
using SA.Shared.Logic.Storable.UserLogic;
using UI.Helpers;
using UI.NSubScreens.NSubsequentsSubScreen;
using UnityEngine;
using ValueType = UI.Helpers.CommonUIHelpers.ValueType;

namespace UI.NScreens.NBuildingScreen.Items
{
    public class NBenefitListItem : NBaseListItem
    {
        public UILabel Title;
        public UILabel Value;
        public UISprite Icon;
        /// <summary>
        /// Buff indicator; hidden on wake and switched only by Setup&lt;T&gt;, which shows it when
        /// isBuffActive is true.
        /// </summary>
        public GameObject BuffGameObject;
        public NLocalizedButton DetailsBtn;
        /// <summary>
        /// Stored by the EntityParams overload of Setup and read only by OnDetailsBtnPressed.
        /// </summary>
        private EntityParams _cachedEntity;
        private bool _showSubsequentsFromPreviousLevels;

        /// <summary>
        /// Largest icon dimension handed to the sprite resize, which fits the sprite into it and
        /// snaps by aspect.
        /// </summary>
        public int MaxIconSize = 34;

        private void Awake()
        {
            BuffGameObject.SetActive(false);
        }

        public override void Release()
        {
            // Listeners are removed before the base release so the row keeps no handler
            // afterwards.
            DetailsBtn.onClick.Clear();
            base.Release();
        }

        public void Setup(string title, IconAndAtlas iconInfo = null)
        {
            // Plain-title row: the value label and details button are hidden and the title carries
            // its own blue colour tag.
            DetailsBtn.gameObject.SetActive(false);
            Value.gameObject.SetActive(false);
            Title.text = "[c]" + NColoursHelper.ColourTag(ColourCode.TextBlue) + title;

            // A null iconInfo hides the icon; otherwise the atlas is looked up by name and the
            // sprite is resized to MaxIconSize.
            var isFilled = iconInfo != null;
            Icon.cachedGameObject.SetActive(isFilled);

            if (isFilled)
            {
                Icon.atlas = Core.MainApplication.Instance.AtlasProvider.GetAtlas(iconInfo.Atlas);
                Icon.SetSpriteResizeToMaxSizeAndSnapByAspect(iconInfo.IconName, MaxIconSize);
            }
        }

        public void Setup(string title, Color titleColor, string value, Color valueColor, IconAndAtlas iconInfo = null)
        {
            DetailsBtn.gameObject.SetActive(false);
            // Each colour is converted to hex and opened as a tag that [-] closes, so title and
            // value keep their own colours.
            Value.text = string.Format("[c][{0}]{1}[-][/c]", NColoursHelper.ColorToHex(valueColor), value);
            Value.gameObject.SetActive(true);
            Title.text = string.Format("[c][{0}]{1}[-][/c]", NColoursHelper.ColorToHex(titleColor), title);

            var isFilled = iconInfo != null;
            Icon.cachedGameObject.SetActive(isFilled);

            if (isFilled)
            {
                Icon.atlas = Core.MainApplication.Instance.AtlasProvider.GetAtlas(iconInfo.Atlas);
                Icon.SetSpriteResizeToMaxSizeAndSnapByAspect(iconInfo.IconName, MaxIconSize);
            }
        }

        /// <summary>
        /// Numeric boost row. T is limited to value types with equality so GetValueLabelText can
        /// compare value and prevValue; a default prevValue means there is no previous level, so no
        /// difference is shown.
        /// </summary>
        public void Setup<T>(KeyValuePair<string, GameParameters.BoostTypes> type, T value, string bonusDescription, float boostInfluence, T prevValue = default, ValueType valueType = ValueType.Number, bool isBuffActive = false) where T : struct, IEquatable<T>
        {
            DetailsBtn.gameObject.SetActive(false);

            // Only this overload sets the buff indicator; the other overloads leave it as it was
            // last set.
            BuffGameObject.SetActive(isBuffActive);

            Value.gameObject.SetActive(true);
            Icon.cachedGameObject.SetActive(false);
            Title.text = NColoursHelper.ColourTag(ColourCode.TextBlue) + type.Key;
            Value.text = GetValueLabelText(type, value, bonusDescription, boostInfluence, prevValue, valueType);
        }

        /// <summary>
        /// New-units row: it shows a localized title and the details button, and stores what the
        /// button handler needs.
        /// </summary>
        public void Setup(EntityParams entity, bool showSubsequentsFromPreviousLevels = false)
        {
            _showSubsequentsFromPreviousLevels = showSubsequentsFromPreviousLevels;
            _cachedEntity = entity;
            DetailsBtn.gameObject.SetActive(true);
            Value.gameObject.SetActive(false);
            Icon.cachedGameObject.SetActive(false);
            Title.text = NColoursHelper.ColourTag(ColourCode.TextBlue) + NLocaleSystem.GetString("Common_NewUnits");
        }

        private void OnEnable()
        {
            // The handler is added on every enable and cleared on every disable, so it is
            // registered once while the row is active.
            DetailsBtn.onClick.Add(new EventDelegate(OnDetailsBtnPressed));
        }

        private void OnDisable()
        {
            DetailsBtn.onClick.Clear();
        }

        private void OnDetailsBtnPressed()
        {
            // Opens the subsequents screen for the entity cached by the last entity Setup; the
            // third argument is always false here.
            QUATELORSystem.Instance.ShowScreen(ScreenType.Subsequents,
                new NSubsequentsSubScreenParameters(_cachedEntity, _showSubsequentsFromPreviousLevels, false));
        }

        private string GetValueLabelText<T>(KeyValuePair<string, GameParameters.BoostTypes> type,
                                            T value,
                                            string bonusDescription,
                                            float buffInfluence,
                                            T prevValue = default,
                                            ValueType valueType = ValueType.Number)
        {
            // Both values are scaled by the same factor, e.g. influence 0.2 turns 100 into 120.
            var buffedValue = ApplyBuff(value, buffInfluence);
            var prevBuffedValue = ApplyBuff(prevValue, buffInfluence);

            var sb = FormatValue(buffedValue, valueType, type.Value, bonusDescription);

            // A bracket is added only when there is a previous value and it differs from the
            // current one. A previous value of 0 equals default and counts as none, and value 10
            // with previous 10 shows no bracket.
            if (!prevValue.Equals(default(T)) && !prevValue.Equals(value))
            {
                // A percentage change is the same with or without the buff, so integer currency
                // values keep their own type and reach the percentage branch.
                bool isPercentDiff = (typeof(T) == typeof(long) || typeof(T) == typeof(int)) &&
                                     valueType != ValueType.Time && valueType != ValueType.VolumeUnit &&
                                     valueType != ValueType.Number;
                // The percent diff uses raw values: 150 against 100 gives 50, and with a 0.2 buff
                // 180 against 120 still gives 50. The absolute diff uses the buffed doubles, so
                // GetDiffValue subtracts: value 10, previous 8 and influence 0.5 give 15 - 12 =
                // +3.
                var diffString = isPercentDiff
                                 ? GetDiffString(type, value, prevValue, valueType)
                                 : GetDiffString(type, buffedValue, prevBuffedValue, valueType);
                sb.Append(diffString);
            }

            return sb.ToString();
        }

        private double ApplyBuff<T>(T value, float buffInfluence)
        {
            // Returns value × (1 + buffInfluence); influence 0 leaves the value unchanged and a
            // negative influence lowers it.
            double buffedValue = Convert.ToDouble(value) * buffInfluence + Convert.ToDouble(value);

            return buffedValue;
        }

        private StringBuilder FormatValue(double buffedValue, ValueType valueType, GameParameters.BoostTypes boostType,
            string bonusDescription)
        {
            string measurementUnit = GetMeasurementUnit(boostType, valueType);

            var result = new StringBuilder();
            // Percent values use the percent double format and get no measurement unit appended;
            // all other values get the unit after the number.
            if (valueType == ValueType.Percent)
            {
                string formattedPercent = buffedValue.ApplyFormatDouble(
                    NFormatHelperEnums.ValueFormatDouble.Percent);
                result.AppendFormat("{0}{1}", NColoursHelper.ColourTag(ColourCode.TextLightBlue), formattedPercent);
            }
            else
            {
                result.Append(NColoursHelper.ColourTag(ColourCode.TextLightBlue));
                // Time values become a time string from a float; all others are formatted
                // according to the boost type.
                result.Append((valueType == ValueType.Time)
                              ? Convert.ToSingle(buffedValue).TimeToString()
                              : FormatValue(buffedValue, boostType));

                result.AppendFormat(measurementUnit);
            }

            // Closes the light-blue tag opened in both branches.
            result.AppendFormat("[-]"); // close color tag

            // Bonus description, additional info.
            if (!string.IsNullOrEmpty(bonusDescription))
            {
                // The description follows in a UI-blue tag that is not closed here.
                result.AppendFormat("{0}{1}", NColoursHelper.ColourTag(ColourCode.UIBlue), bonusDescription);
            }

            return result;
        }

        private string FormatValue(double value, GameParameters.BoostTypes boostType)
        {
            // The listed resource and skill-percent boosts use the resource reduction format.
            // LevelOfSkills holds a fraction, so 0.15 becomes 15 before percent formatting. Every
            // other boost uses ReductValue.
            switch (boostType)
            {
                case GameParameters.BoostTypes.Resource_FlatRecycleCoeff:
                case GameParameters.BoostTypes.Resource_FleetRecycleCoeff:
                case GameParameters.BoostTypes.Resource_FuelCapacity:
                case GameParameters.BoostTypes.Resource_PercentOfFuelDaily:
                case GameParameters.BoostTypes.Resource_HourlyProductionPerLevel:
                case GameParameters.BoostTypes.Skill_Percent:
                    return value.ApplyFormatDouble(NFormatHelperEnums.ValueFormatDouble.ReductResources);
                case GameParameters.BoostTypes.LevelOfSkills:
                    return Mathf.RoundToInt((float) value * 100).ApplyFormatInt(NFormatHelperEnums.ValueFormatLong.Percent);
                 default:
                    return CommonUIHelpers.ReductValue(value);
            }
        }

        private string FormatDiffValue(float diffValue, GameParameters.BoostTypes boostType, ValueType valueType)
        {
            if (valueType == ValueType.Time)
            {
                // Time differences become a time string whatever the boost type.
                return CommonUIHelpers.TimeToString(diffValue);
            }

            // LevelOfSkills
            if (boostType == GameParameters.BoostTypes.LevelOfSkills)
            {
                // Same fraction-to-percent scaling as the value itself, e.g. a diff of 0.05 shows
                // as 5.
                return Mathf.RoundToInt(diffValue * 100).ApplyFormatInt(NFormatHelperEnums.ValueFormatLong.Percent);
            }

            // Fractional differences are printed in full with the current culture, e.g. 2.5; whole
            // ones, e.g. 3.0, go through ReductValue.
            return Mathf.Abs(diffValue % 1) > float.Epsilon
                   ? diffValue.ToString(CultureInfo.CurrentCulture)
                   : CommonUIHelpers.ReductValue(diffValue);
        }

        private string GetDiffString<T>(KeyValuePair<string, GameParameters.BoostTypes> type, T value, T prevValue = default,
            ValueType valueType = ValueType.Number)
        {
            var diffValue = GetDiffValue(value, prevValue, valueType);
            string measurementUnit = GetMeasurementUnit(type.Value, valueType);
            // Only positive differences get an added '+'; zero and negative differences get no
            // added sign.
            string plusSign = diffValue > 0 ? "+" : string.Empty;

            // Builds e.g. a green "(+3" followed by the unit and ")".
            var diffString = new StringBuilder(NColoursHelper.ColourTag(ColourCode.TextGreen));
            diffString.AppendFormat("({0}", plusSign);

            string formattedDiffValue = FormatDiffValue(diffValue, type.Value, valueType);
            diffString.AppendFormat("{0}{1})", formattedDiffValue, measurementUnit);

            return diffString.ToString();
        }

        private float GetDiffValue<T>(T currentValue, T prevValue, ValueType valueType)
        {
            float result;
            Type type = typeof(T);

            // Must match isPercentDiff in GetValueLabelText: only in that case are raw integers
            // passed here, so only integers reach GetPercents.
            bool isIntegerValue = type == typeof(long) || type == typeof(int);
            bool isNotCurrency = valueType == ValueType.Time || valueType == ValueType.VolumeUnit ||
                                 valueType == ValueType.Number;
            if (isIntegerValue && !isNotCurrency)
            {
                result = GetPercents(Convert.ToInt64(currentValue), Convert.ToInt64(prevValue));
            }
            else
            {
                // All other cases subtract as floats, e.g. 15.0 - 12.0 = 3.
                result = Convert.ToSingle(currentValue) - Convert.ToSingle(prevValue);
            }

            return result;
        }

        private string GetMeasurementUnit(GameParameters.BoostTypes boostType, ValueType valueType)
        {
            // Percent value types take their unit from the value type; all others take it from the
            // boost type.
            if (valueType == ValueType.Percent)
            {
                return valueType.GetValueMeasurementUnit();
            }

            return boostType.GetBoostMeasurementUnit();
        }

        private float GetPercents(long currentValue, long prevValue)
        {
            // Relative change in percent: 150 from 100 gives 50, and 80 from 100 gives -20. A
            // previous value of 0 is kept out by the default check in GetValueLabelText.
            float result = ((float) currentValue - prevValue) * 100f / prevValue;
            return result;
        }
    }
}
