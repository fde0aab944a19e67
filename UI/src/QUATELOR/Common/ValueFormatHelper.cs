/*
 * Turns long and double values into display strings. Two static tables map each format enum value
 * to a formatting delegate. The Get methods hand out a delegate and the Apply extension methods
 * run one; both log an error and fall back to plain abbreviation for a format with no entry. Int
 * and float inputs are widened into the long and double paths. Most formats end in ReductFormat,
 * which abbreviates with K, M, B or T using the thresholds in NumberShortings.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using QUATELOR.Common;
using QUATELOR.Common.Helpers;
using QUATELOR.Common.Helpers.NConstants;
using static QUATELOR.Common.Helpers.NFormatHelperEnums;
using UnityEngine;

namespace QUATELOR.Common
{
    public static class ValueFormatHelper
    {
        /// <summary>
        /// Default and Reduct produce the same output, and the M, B and T variants leave values
        /// below that threshold unabbreviated. DefaultWithSign prefixes "+" only above zero, since
        /// ReductFormat already supplies the minus for negatives.
        /// </summary>
        private static Dictionary<ValueFormatLong, Func<long, string>> _valueFormatLongDelegates =
            new Dictionary<ValueFormatLong, Func<long, string>>
            {
                {
                    ValueFormatLong.Default,
                    value => ReductFormat(value)
                },
                {
                    ValueFormatLong.DefaultWithSign,
                    value => (value > 0 ? "+" : string.Empty) + ReductFormat(value)
                },
                {
                    ValueFormatLong.DivideWithCommas,
                    value => DivideWithCommasFormat(value)
                },
                {
                    ValueFormatLong.Reduct,
                    value => ReductFormat(value)
                },
                {
                    ValueFormatLong.ReductM,
                    value => ReductFormat(value, startToShortFrom: NumberShorting.M)
                },
                {
                    ValueFormatLong.ReductB,
                    value => ReductFormat(value, startToShortFrom: NumberShorting.B)
                },
                {
                    ValueFormatLong.ReductT,
                    value => ReductFormat(value, startToShortFrom: NumberShorting.T)
                },
                {
                    ValueFormatLong.Percent,
                    value => PercentFormat(value, false)
                },
                {
                    ValueFormatLong.PercentWithSign,
                    value => PercentFormat(value, true)
                },
                {
                    ValueFormatLong.ReductResources,
                    value => ReductResourcesFormat(value)
                },
                {
                    ValueFormatLong.Power,
                    PowerValueFormat
                },
                {
                    ValueFormatLong.Full,
                    value => value.ToString()
                }
            };

        /// <summary>
        /// Same scheme for doubles. VolumeUnit has an entry only here, and Power and Full only in
        /// the long table.
        /// </summary>
        private static Dictionary<ValueFormatDouble, Func<double, string>> _valueFormatDoubleDelegates =
            new Dictionary<ValueFormatDouble, Func<double, string>>
            {
                {
                    ValueFormatDouble.Default,
                    value => ReductFormat(value)
                },
                {
                    ValueFormatDouble.DefaultWithSign,
                    value => (value > 0 ? "+" : string.Empty) + ReductFormat(value)
                },
                {
                    ValueFormatDouble.DivideWithCommas,
                    value => DivideWithCommasFormat(value)
                },
                {
                    ValueFormatDouble.Reduct,
                    value => ReductFormat(value)
                },
                {
                    ValueFormatDouble.ReductM,
                    value => ReductFormat(value, startToShortFrom: NumberShorting.M)
                },
                {
                    ValueFormatDouble.ReductB,
                    value => ReductFormat(value, startToShortFrom: NumberShorting.B)
                },
                {
                    ValueFormatDouble.ReductT,
                    value => ReductFormat(value, startToShortFrom: NumberShorting.T)
                },
                {
                    ValueFormatDouble.ReductResources,
                    value => ReductResourcesFormat(value)
                },
                {
                    ValueFormatDouble.Percent,
                    value => PercentFormat(value, false)
                },
                {
                    ValueFormatDouble.PercentWithSign,
                    value => PercentFormat(value, true)
                },
                {
                    ValueFormatDouble.VolumeUnit,
                    value => SizeUnitFormat(value)
                }
            };

        /// <summary>
        /// ReductFormat takes the last matching entry, so these must enumerate in ascending order
        /// as listed. The K threshold is 10000 while K divides by 1000, so 9999 stays "9999" and
        /// 10000 becomes "10K".
        /// </summary>
        private static readonly Dictionary<NumberShorting, long> NumberShortings = new Dictionary<NumberShorting, long>
        {
            { NumberShorting.Any, 0 },
            { NumberShorting.K, 10000 },
            { NumberShorting.M, 1000000 },
            { NumberShorting.B, 1000000000 },
            { NumberShorting.T, 1000000000000 }
        };

        /// <summary>
        /// Hands out the delegate so callers can reuse it, for example with FormatWithSlash. An
        /// unmapped format logs an error and yields the Default handler.
        /// </summary>
        public static Func<double, string> GetFormatHandlerDouble(NFormatHelperEnums.ValueFormatDouble valueFormat)
        {
            if (_valueFormatDoubleDelegates.ContainsKey(valueFormat))
            {
                return _valueFormatDoubleDelegates[valueFormat];
            }

            uLogger.Log("Error! ValueFormatDouble " + valueFormat + " not implemented!", uLogLevel.Error);
            return _valueFormatDoubleDelegates[ValueFormatDouble.Default];
        }

        public static Func<long, string> GetFormatHandlerLong(NFormatHelperEnums.ValueFormatLong valueFormat)
        {
            if (_valueFormatLongDelegates.ContainsKey(valueFormat))
            {
                return _valueFormatLongDelegates[valueFormat];
            }

            uLogger.Log("Error! ValueFormatLong " + valueFormat + " not implemented!", uLogLevel.Error);
            return _valueFormatLongDelegates[ValueFormatLong.Default];
        }

        public static string ApplyFormatFloat(this float value, NFormatHelperEnums.ValueFormatDouble valueFormat)
        {
            return ApplyFormatDouble(value, valueFormat);
        }

        /// <summary>
        /// The fallback calls ReductFormat directly, which matches the Default entry's output.
        /// </summary>
        public static string ApplyFormatDouble(this double value, NFormatHelperEnums.ValueFormatDouble valueFormat)
        {
            if (_valueFormatDoubleDelegates.ContainsKey(valueFormat))
            {
                return _valueFormatDoubleDelegates[valueFormat].Invoke(value);
            }

            uLogger.Log("Error! ValueFormatDouble " + valueFormat + " not implemented!", uLogLevel.Error);
            return ReductFormat(value);
        }

        public static string ApplyFormatInt(this int value, NFormatHelperEnums.ValueFormatLong valueFormat)
        {
            return ApplyFormatLong(value, valueFormat);
        }

        public static string ApplyFormatLong(this long value, NFormatHelperEnums.ValueFormatLong valueFormat)
        {
            if (_valueFormatLongDelegates.ContainsKey(valueFormat))
            {
                return _valueFormatLongDelegates[valueFormat].Invoke(value);
            }

            uLogger.Log("Error! ValueFormatLong " + valueFormat + " not implemented!", uLogLevel.Error);
            return ReductFormat(value);
        }

        /// <summary>
        /// Both values go through the same handler, and each part is wrapped in a colour tag closed
        /// by [-]; the slash carries the right colour. With handler output "5" and "10" the result
        /// is [left hex]5[-][right hex]/10[-].
        /// </summary>
        public static string FormatWithSlash<T>(T leftValue, T rightValue, Func<T, string> formatHander,
            Color leftColor,
            Color rightColor)
        {
            var left = formatHander.Invoke(leftValue);
            var right = formatHander.Invoke(rightValue);

            var leftColorAsString = NColoursHelper.ColorToHex(leftColor);
            var rightColorAsString = NColoursHelper.ColorToHex(rightColor);

            return string.Format("[{0}]{1}[-][{2}]/{3}[-]", leftColorAsString, left, rightColorAsString, right);
        }

        /// <summary>
        /// Takes object so that long and double both fit. The invariant culture always uses commas
        /// for groups and a dot for decimals, and up to 29 optional decimals drop trailing zeros:
        /// 1234567.5 gives "1,234,567.5", 1000 gives "1,000", and 0.5 gives "0.5".
        /// </summary>
        private static string DivideWithCommasFormat(object value)
        {
            return string.Format(CultureInfo.InvariantCulture, "{0:##,0.#############################}",
                Convert.ToDouble(value));
        }

        private static string ReductFormat(
            long value,
            NFormatHelperEnums.NumberShorting startToShortFrom = NFormatHelperEnums.NumberShorting.Any)
        {
            // The integer path never suppresses decimals, so 12500 still prints as "12.5K".
            return ReductFormat(Convert.ToDouble(value), false, startToShortFrom);
        }

        internal static string ReductFormat(
            double value,
            bool noDecimal = false,
            NFormatHelperEnums.NumberShorting startToShortFrom = NFormatHelperEnums.NumberShorting.Any)
        {
            // Works on the magnitude and re-adds the sign at the end, so -12500 gives "-12.5K".
            var isNegative = value < 0;

            if (isNegative)
            {
                value *= -1;
            }

            var negativeAsString = isNegative ? "-" : string.Empty;
            var startToShortFromShorting = NumberShortings[startToShortFrom];
            // Keeps entries whose threshold is at most the value and at least the minimum, then
            // takes the largest. With Any, the zero entry always matches. With a higher minimum
            // and a smaller value nothing matches and the Any entry stands in, so ReductM on
            // 500000 gives "500000".
            var lastDictionaryItem = NumberShortings.Where(
                    numberShorting => value >= numberShorting.Value && numberShorting.Value >= startToShortFromShorting)
                .DefaultIfEmpty(NumberShortings.First()).Last();
            var numberShortingLetter = string.Empty;

            if (lastDictionaryItem.Value > 0)
            {
                // The letter is the enum member's name.
                numberShortingLetter = lastDictionaryItem.Key.ToString();
            }

            if (lastDictionaryItem.Value == 0)
            {
                // Below the first active threshold the value is truncated to long, so fractions are
                // dropped.
                return negativeAsString + (long)value + numberShortingLetter;
            }

            // K is the one entry whose divisor differs from its threshold.
            var shortenValue = lastDictionaryItem.Key == NFormatHelperEnums.NumberShorting.K
                ? value / 1000
                : value / lastDictionaryItem.Value;
            var floor = Math.Truncate(shortenValue);

            var decimalValue = shortenValue - floor;

            // Fractions under 0.1 are dropped, so 1050000 gives "1M"; noDecimal drops fractions in
            // every case.
            if (noDecimal || decimalValue < 0.1f)
            {
                return negativeAsString + Math.Truncate(shortenValue).ToString("0") + numberShortingLetter;
            }

            // Formats to two decimals, then trims trailing zeros and any separator left bare. So
            // 12500 gives "12.5K", and 12996, which rounds to "13.00", gives "13K". The ',' trim
            // covers cultures whose decimal separator is a comma, since this ToString uses the
            // current culture.
            return negativeAsString + shortenValue.ToString("0.00").TrimEnd('0').TrimEnd(',').TrimEnd('.') +
                   numberShortingLetter;
        }

        private static string ReductResourcesFormat(double value)
        {
            // A negative value is formatted by its magnitude with the minus sign in front, e.g.
            // -123456 gives "-123K"; Convert.ToUInt64 below rounds and so gets no negative input.
            if (value < 0)
            {
                return "-" + ReductResourcesFormat(-value);
            }

            // Convert.ToUInt64 rounds to the nearest integer, so 99999.6 already falls into the K
            // branch as "100K".
            var uintValue = Convert.ToUInt64(value);

            if (uintValue < 100000)
            {
                return uintValue.ToString();
            }

            // Thousands are truncated, not rounded: 123999 gives "123K".
            if (uintValue < 1000000)
            {
                return string.Format("{0}K", uintValue / 1000);
            }

            uintValue /= 1000000;
            // Tenths of a million are taken from the original value and truncated: 1250000 gives 1
            // and rest 2, hence "1.2M", while 3000000 gives "3M".
            var rest = (int)((value - uintValue * 1000000) / 100000);

            return rest == 0 ? uintValue + "M" : string.Format("{0}.{1}M", uintValue, rest);
        }

        private static string PercentFormat(double value, bool includeSign)
        {
            // Zero counts as positive and gets "+", and negatives print their magnitude after "-".
            // The value is not scaled, so 0.25 gives "+0.25%", not 25%.
            if (includeSign)
            {
                return string.Format("{0}{1}%", value < 0 ? "-" : "+", Math.Abs(value));
            }

            return value + "%";
        }

        /// <summary>
        /// Appends a unit suffix after a space to the value's default text.
        /// </summary>
        private static string SizeUnitFormat(double value)
        {
            return value + " м³";
        }

        /// <summary>
        /// "N0" groups digits with the current culture's separator, unlike DivideWithCommasFormat;
        /// 1234567 gives "1,234,567" under an English culture.
        /// </summary>
        private static string PowerValueFormat(long powerValue)
        {
            return powerValue.ToString("N0");
        }
    }
}
