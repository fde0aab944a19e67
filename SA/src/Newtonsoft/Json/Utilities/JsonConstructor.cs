/*
 * Declares the internal contracts of the JSON utilities, each marked Preserve: two interfaces that
 * expose the collection or dictionary they wrap, a delegate for calling a method on a target with
 * loose arguments, and enums for a parse outcome and a time-zone kind.
 */
namespace Newtonsoft.Json.Utilities
{
    [Json.Shims.Preserve]
    internal interface IWrappedCollection : System.Collections.IList, System.Collections.ICollection, System.Collections.IEnumerable
    {
        object UnderlyingCollection { get; }
    }

    [Json.Shims.Preserve]
    internal interface IWrappedDictionary : System.Collections.IDictionary, System.Collections.ICollection, System.Collections.IEnumerable
    {
        object UnderlyingDictionary { get; }
    }

    [Json.Shims.Preserve]
    internal delegate TResult MethodCall<T, TResult>(T target, params object[] args);

    [Json.Shims.Preserve]
    internal enum ParseResult
    {
        None,
        Success,
        Overflow,
        Invalid
    }

    [Json.Shims.Preserve]
    internal enum ParserTimeZone
    {
        Unspecified,
        Utc,
        LocalWestOfUtc,
        LocalEastOfUtc
    }
}
