/*
 * Gives long and double one shared set of arithmetic and comparison operations through
 * IArithmeticGenericAdapter, so code written against that interface can work with either type. In
 * both, division by zero yields 0 instead of throwing.
 */
using System;

namespace QUATELOR.Common.NAdapters
{
    /// <summary>
    /// Arithmetic on longs for the animated value labels; Lerp rounds to the nearest whole number.
    /// </summary>
    public struct LongArithmeticGenericAdapter : IArithmeticGenericAdapter<long>
    {
        /// <summary>
        /// A zero divisor returns 0. Integer division truncates toward zero, so Divide(7, 2) is 3
        /// and Divide(-7, 2) is -3.
        /// </summary>
        public long Divide(long a, long b) => b == 0 ? 0 : a / b;

        public long Multiply(long a, long b) => a * b;

        public long Add(long a, long b) => a + b;

        public long Subtract(long a, long b) => a - b;

        /// <summary>
        /// The difference is scaled in double and then rounded. Math.Round rounds halves to the
        /// even neighbour, so Lerp(0, 10, 0.25f) computes 2.5 and returns 2.
        /// </summary>
        public long Lerp(long a, long b, float t) => a + (long)Math.Round((b - a) * (double)t);

        public bool IsEqual(long a, long b) => a == b;

        /// <summary>
        /// The long difference is compared with a float margin, and the margin is inclusive.
        /// </summary>
        public bool IsCloseEnough(long a, long b, float allowedMargin) => Math.Abs(a - b) <= allowedMargin;

        public bool IsLessOrEqual(long a, long b) => a <= b;
    }

    /// <summary>
    /// Arithmetic on doubles for the animated value labels.
    /// </summary>
    public struct DoubleArithmeticGenericAdapter : IArithmeticGenericAdapter<double>
    {
        private const double Tolerance = 1e-9;

        /// <summary>
        /// A divisor smaller than 1e-9 in magnitude counts as zero and gives 0.
        /// </summary>
        public double Divide(double a, double b) => Math.Abs(b) < Tolerance ? 0d : a / b;

        public double Multiply(double a, double b) => a * b;

        public double Add(double a, double b) => a + b;

        public double Subtract(double a, double b) => a - b;

        public double Lerp(double a, double b, float t) => a + (b - a) * t;

        /// <summary>
        /// Values less than 1e-9 apart count as equal.
        /// </summary>
        public bool IsEqual(double a, double b) => Math.Abs(a - b) < Tolerance;

        public bool IsCloseEnough(double a, double b, float allowedMargin) => Math.Abs(a - b) <= allowedMargin;

        /// <summary>
        /// Because of the tolerance, a value that exceeds b by less than 1e-9 still counts as less
        /// or equal.
        /// </summary>
        public bool IsLessOrEqual(double a, double b) => a <= b + Tolerance;
    }
}
