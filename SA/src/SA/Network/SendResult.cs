/*
 * Carries either the data of a successful request or the error code of a failed one. The implicit
 * conversions let a method return a bare T or a bare ErrorCode. Success depends only on ErrorCode,
 * so data that is null still counts as a success.
 */
namespace SA.Network
{
    /// <summary>
    /// The answer to a request, or why there is none.
    /// </summary>
    public struct SendResult<T>
    {
        public SendResult(T data)
        {
            Data = data;
            ErrorCode = ErrorCode.None;
        }

        public SendResult(ErrorCode errorCode)
        {
            Data = default(T);
            ErrorCode = errorCode;
        }

        public T Data { get; }
        public ErrorCode ErrorCode { get; }
        public bool Success => ErrorCode == ErrorCode.None;

        public static implicit operator SendResult<T>(T data) => new SendResult<T>(data);
        public static implicit operator SendResult<T>(ErrorCode errorCode) => new SendResult<T>(errorCode);
    }
}
