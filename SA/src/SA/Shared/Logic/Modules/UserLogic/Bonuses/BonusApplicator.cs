/*
 * Keeps bonus values per boost type and per entity id, merges them with buff bonuses from an
 * optional buffs applicator, and multiplies game values by the result. AddBonus accumulates values
 * and raises OnBonusAdded or OnBonusRemoved by the sign of the change, and buff additions and
 * removals are forwarded to the same events. GetBonus and the ApplyBonusTo overloads read both
 * sources, while ApplyTo reads only the stored bonuses. Integer results that overflow are logged,
 * and the input value is returned unchanged.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using JetBrains.Annotations;
using SA.Common;
using SA.Common.SharedProviders;
using SA.Shared.Logic.Commands;
using SA.Shared.Logic.Modules.UserLogic.Buffs;
using SA.Shared.Logic.Parameters.GameParameters;
using SA.Shared.Logic.Storable.UserLogic;
using SA.Shared.Logic.Parameters;
using SA.Shared.Logic.SharedLogic.Modules.UserLogic;
using SA.Shared.Logic.Utilities;



namespace SA.Shared.Logic.Modules.UserLogic.Bonuses
{
    /// <summary>
    /// Применитель бонусов
    /// </summary>
    public class BonusApplicator : IBonusApplicator, IPowerApplicator
    {
        /// <summary>
        /// Number of BoostTypes values other than the default one, used only as the starting
        /// capacity of the bonus dictionary.
        /// </summary>
        static readonly int BonusCount = SA.Common.BaseTypesUtilities.Utility.GetEnumCountWithoutDefault<BoostTypes>();
        /// <summary>
        /// Бонусы
        /// </summary>
        private readonly Dictionary<BoostTypes, Dictionary<string, decimal>> _bonusTypesByEntityBonuses;
        private readonly IBuffsApplicator _buffsApplicator;

        /// <summary>Добавлен бонус</summary>
        public event Action<BoostTypes> OnBonusAdded;

        /// <summary>Убран бонус</summary>
        public event Action<BoostTypes> OnBonusRemoved;

        public BonusApplicator(IBuffsApplicator buffsApplicator)
        {
            _buffsApplicator = buffsApplicator;
            // The outer key is the boost type and the inner key the entity id. The empty-string id
            // holds the bonus that applies to every entity, and AddBonus maps a null id there.
            _bonusTypesByEntityBonuses = new Dictionary<BoostTypes, Dictionary<string, decimal>>(BonusCount);

            // Without a buffs applicator, no buff events are forwarded and GetBuffBonus falls back
            // to the default value.
            if (buffsApplicator == null) return;
        
            _buffsApplicator.OnBuffAdded += (buff) =>
            {
                InvokeBonusAdded(buff.Params.BuffType);
            };

            _buffsApplicator.OnBuffRemoved += (buff) =>
            {
                InvokeBonusRemoved(buff.Params.BuffType);
            };
        }

        #region API

        /// <summary>Получить бонус</summary>
        /// <param name="type">Тип</param>
        /// <param name="entityId">Идентификатор сущности</param>
        /// <param name="defaultValue">Значение по умолчанию</param>
        /// <returns>Значение бонуса</returns>
        [Pure]
        public decimal GetBonus(BoostTypes type, string entityId = null, decimal defaultValue = 0m)
        {
            decimal baseBonus = GetApplicatorBonus(type, entityId, defaultValue);
            decimal buffBonus = GetBuffBonus(type, entityId, defaultValue);

            // The stored and buff bonuses combine multiplicatively as (1 + base)(1 + buff) - 1:
            // base 0.2 and buff 0.1 give 0.2 + 0.1 + 0.02 = 0.32. Values within 0.001 of zero
            // count as absent, so a single present bonus is returned as is, and when neither is
            // present the default is returned.
            bool isBaceBonus = Math.Abs(baseBonus) > 0.001m;
            bool isBuffBonus = Math.Abs(buffBonus) > 0.001m;

            if (isBuffBonus && isBaceBonus)
            {
                return baseBonus + buffBonus + (baseBonus * buffBonus);
            }

            if (isBuffBonus)
            {
                return buffBonus;
            }
        
            if (isBaceBonus)
            {
                return baseBonus;
            }
            return defaultValue;
        }

        public decimal GetBonusReplaceable(BoostTypes type, string entityId = null, decimal defaultValue = 0m)
        {
            decimal baseBonus = GetApplicatorBonus(type, entityId, defaultValue);
            decimal buffBonus = GetBuffBonus(type, entityId, defaultValue);
            // Picks the larger of the two sources instead of combining them: base 0.2 and buff 0.1
            // give 0.2.
            return Math.Max(baseBonus, buffBonus);
        }

        /// <summary>
        /// Adds the all-entity bonus (empty-string key) to the entity's own bonus, each falling
        /// back to defaultValue, then subtracts defaultValue once so that a missing pair yields
        /// defaultValue rather than twice it. Global 0.1, entity 0.05 and default 0 give 0.15. A
        /// type with no entry returns defaultValue.
        /// </summary>
        private decimal GetApplicatorBonus(BoostTypes type, string entityId, decimal defaultValue)
        {
            Dictionary<string, decimal> bonusesByEntityIds;
            decimal specificEntityBonus;
            decimal baseBonus;

            if (!_bonusTypesByEntityBonuses.TryGetValue(type, out bonusesByEntityIds))
            {
                baseBonus = defaultValue;
            }
            else
            {
                bool success = bonusesByEntityIds.TryGetValue(string.Empty, out baseBonus);
                if (!success)
                {
                    baseBonus = defaultValue;
                }

                specificEntityBonus = defaultValue;
                // A null or empty id reads only the all-entity bonus, because specificEntityBonus
                // stays at the default and the final subtraction cancels it.
                if (!string.IsNullOrEmpty(entityId))
                {
                    success = bonusesByEntityIds.TryGetValue(entityId, out specificEntityBonus);
                    if (!success)
                    {
                        specificEntityBonus = defaultValue;
                    }
                }

                baseBonus = baseBonus + specificEntityBonus - defaultValue;
            }

            return baseBonus;
        }

        private decimal GetBuffBonus(BoostTypes type, string entityId, decimal defaultValue)
        {
            decimal buffBonus = _buffsApplicator != null ? _buffsApplicator.NGetBuff(type, entityId, defaultValue) : defaultValue;
            // Near-zero buff values are treated as no buff and replaced by the default.
            if (Math.Abs(buffBonus) < 0.001m)
                buffBonus = defaultValue;

            return buffBonus;
        }

        /// <summary>Применить бонус</summary>
        /// <param name="value">Значение бонуса, которое нужно применить</param>
        /// <param name="bonusType">Тип бонуса</param>
        /// <returns>Значение примененнего бонуса</returns>
        [Pure]
        public int ApplyBonusTo(int value, BoostTypes bonusType)
        {
            // The empty id makes the stored part read only the all-entity bonus, with no
            // per-entity one.
            return ApplyBonusTo(value, bonusType, string.Empty);
        }

        /// <summary>Применить бонус</summary>
        /// <param name="value">Значение бонуса, которое нужно применить</param>
        /// <param name="bonusType">Тип бонуса</param>
        /// <param name="entityId">Идентификатор сущности</param>
        /// <returns>Значение примененнего бонуса</returns>
        [Pure]
        public int ApplyBonusTo(int value, BoostTypes bonusType, string entityId)
        {
            // The multiplication is done in decimal. The explicit conversion back to int truncates
            // toward zero and throws OverflowException when out of range; in that case the error
            // is logged with a stack trace and the original value is returned.
            decimal decimalResult = ApplyBonusTo((decimal)value, bonusType, entityId);
            int result;
            try
            {
                result = (int)decimalResult;
            }
            catch (OverflowException ex)
            {
                LogOverflow(ex, value, decimalResult, bonusType, new StackTrace());
                result = value;
            }

            return result;
        }

        /// <summary>Применить бонус</summary>
        /// <param name="value">Значение бонуса, которое нужно применить</param>
        /// <param name="bonusType">Тип бонуса</param>
        /// <returns>Значение примененнего бонуса</returns>
        [Pure]
        public long ApplyBonusTo(long value, BoostTypes bonusType)
        {
            return ApplyBonusTo(value, bonusType, string.Empty);
        }


        /// <summary>Применить бонус</summary>
        /// <param name="value">Значение бонуса, которое нужно применить</param>
        /// <param name="bonusType">Тип бонуса</param>
        /// <param name="entityId">Идентификатор сущности</param>
        /// <returns>Значение примененнего бонуса</returns>
        [Pure]
        public long ApplyBonusTo(long value, BoostTypes bonusType, string entityId)
        {
            // Same as the int overload: a decimal result outside the long range is logged and the
            // input value is returned.
            decimal decimalResult = ApplyBonusTo((decimal)value, bonusType, entityId);
            long result;
            try
            {
                result = (long)decimalResult;
            }
            catch (OverflowException ex)
            {
                LogOverflow(ex, value, decimalResult, bonusType, new StackTrace());
                result = value;
            }

            return result;
        }

        /// <summary>Применить бонус</summary>
        /// <param name="value">Значение бонуса, которое нужно применить</param>
        /// <param name="bonusType">Тип бонуса</param>
        /// <param name="entityId">Идентификатор сущности</param>
        /// <returns>Значение примененнего бонуса</returns>
        [Pure]
        public decimal ApplyBonusTo(decimal value, BoostTypes bonusType)
        {
            return ApplyBonusTo(value, bonusType, string.Empty);
        }

        [Pure]
        public decimal ApplyBonusTo(decimal value, BoostTypes bonusType, string entityId)
        {
            // The multiplier is 1 + bonus, so a 0.15 bonus scales 200 to 230. For FuelDiscount a
            // positive bonus becomes a reduction instead: 1.25 turns into 0.25, then 0.75, so 200
            // becomes 150.
            decimal bonusAddDiff = GetBonus(bonusType, entityId, 0) + 1;
            if (bonusType == BoostTypes.FuelDiscount && bonusAddDiff > 1) {
                bonusAddDiff-=1;
                bonusAddDiff = 1-bonusAddDiff;
            }
            decimal decimalResult;
            try
            {
                // Decimal multiplication throws OverflowException beyond decimal's range; the
                // value is then returned unscaled.
                decimalResult = value * bonusAddDiff;
            }
            catch (OverflowException ex)
            {
                LogOverflow(ex, value, bonusAddDiff, bonusType, new StackTrace());
                decimalResult = value;
            }

            return decimalResult;
        }

        /// <summary>Добавить бонус</summary>
        /// <param name="type">Тип бонусаы</param>
        /// <param name="entityId">Идентификатор сущности</param>
        /// <param name="value">Значение</param>
        public void AddBonus(BoostTypes type, string entityId, decimal value)
        {
            Dictionary<string, decimal> bonusesByEntityIds;

            // The per-type map is created on first use.
            if (!_bonusTypesByEntityBonuses.TryGetValue(type, out bonusesByEntityIds))
            {
                bonusesByEntityIds = new Dictionary<string, decimal>();
                _bonusTypesByEntityBonuses[type] = bonusesByEntityIds;
            }

            // Null and empty ids share the all-entity bucket that GetApplicatorBonus reads.
            if (entityId == null)
                entityId = string.Empty;

            decimal currentBonus;
            // Values accumulate, so a negative value undoes an earlier positive one of the same
            // size.
            if (bonusesByEntityIds.TryGetValue(entityId, out currentBonus))
            {
                bonusesByEntityIds[entityId] = currentBonus + value;
            }
            else
            {
                bonusesByEntityIds.Add(entityId, value);
            }

            // The event follows the sign of this change, not of the new total. A zero value leaves
            // the total as it was and raises no event.
            if (value > 0)
            {
                InvokeBonusAdded(type);
            }
            else if (value < 0)
            {
                InvokeBonusRemoved(type);
            }
        }

        private void InvokeBonusAdded(BoostTypes type)
        {
            OnBonusAdded.SafeInvoke(type);
        }

        private void InvokeBonusRemoved(BoostTypes type)
        {
            OnBonusRemoved.SafeInvoke(type);
        }

        #endregion

        #region Utility

        static void LogOverflow(OverflowException ex, int value, decimal decimalResult, BoostTypes bonusType,
            StackTrace stackTrace)
        {
            SharedLogs.Instance.LogError(
                $"OverflowException: {ex.Message} Value: {value} Decimal result: {decimalResult.ToString(CultureInfo.InvariantCulture)} Type: {bonusType.ToString()} {stackTrace}");
        }

        /// <summary>
        /// The long overloads also log through this overload, because long converts implicitly to
        /// decimal but not to int.
        /// </summary>
        static void LogOverflow(OverflowException ex, decimal value, decimal bonus, BoostTypes bonusType,
            StackTrace stackTrace)
        {
            SharedLogs.Instance.LogError(
                $"OverflowException: {ex.Message} Value: {value.ToString(CultureInfo.InvariantCulture)} Bonus: {bonus.ToString(CultureInfo.InvariantCulture)} Type: {bonusType.ToString()} {stackTrace}");
        }

        #endregion

        /// <summary>
        /// Scales by stored bonuses only, ignoring buffs and the FuelDiscount rule: value 1000 with
        /// bonus 0.15 gives 1150. Bonuses within 0.001 of zero leave the value as is. An overflow
        /// in the multiplication or in the conversion to long is logged and leaves the result at
        /// the input value.
        /// </summary>
        public long ApplyTo(long value, BoostTypes type, string entityId)
        {
            long result = value;
            decimal bonus = GetApplicatorBonus(type, entityId, 0);
            bool isBonus = (Math.Abs(bonus) > 0.001m);
            try
            {
                result = isBonus
                    ? (long)(value * (bonus + 1))
                    : value;
            }
            catch (OverflowException ex)
            {
                LogOverflow(ex, value, bonus, type, new StackTrace());
            }
            return result;
        }
    }
}
