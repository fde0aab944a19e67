namespace Comfort.Common
{
    /// <summary>
    /// A value or an error text. A result with no Error succeeded; a plain value converts to a
    /// successful result.
    /// </summary>
    public struct Result<T>
    {
        public T Value { get; set; }
        public string Error { get; set; }

        public bool Succeed
        {
            get { return Error == null; }
        }

        public static implicit operator Result<T>(T value)
        {
            return new Result<T> { Value = value };
        }
    }

    public delegate void Callback<T>(Result<T> result);
}
