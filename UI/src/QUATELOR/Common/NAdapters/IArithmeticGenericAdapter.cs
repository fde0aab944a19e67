/*
 * Declares arithmetic, interpolation and comparison on a type parameter T, so generic code can
 * compute with T without knowing its concrete type.
 */
namespace QUATELOR.Common.NAdapters
{
    public interface IArithmeticGenericAdapter<T>
    {
        T Divide(T a, T b);
        T Multiply(T a, T b);
        T Add(T a, T b);
        T Subtract(T a, T b);
        T Lerp(T a, T b, float t);
        bool IsEqual(T a, T b);
        bool IsCloseEnough(T a, T b, float allowedMargin);
        bool IsLessOrEqual(T a, T b);
    }
}
