/*
 * Outcome of a command that returns no data. It holds a single ErrorContainer with a ResultCode,
 * an ErrorCode and an optional message, stored as MessagePack key 0. Every factory and conversion
 * ends in the private CreateVoidResult pair, which builds the container and wraps it. The other
 * properties read through Error and are ignored by the serializer.
 */
using System;
using System.Text;
using MessagePack;


namespace SA.Shared.Logic.Commands.Results {
    /// <summary>
    /// If only the result is required, that is enough.
    /// </summary>
    [Serializable]
    [MessagePackObject]
    public struct VoidResult {
        #region Properties

        /// <summary>
        /// This is the only serialized member; everything else is derived from it.
        /// </summary>
        [Key(0)] public ErrorContainer Error { get; set; }

        #endregion

        #region Ignored properties

        [IgnoreMember] public ResultCode Result => Error.ResultCode;
        [IgnoreMember] public ErrorCode ErrorCode => Error.ErrorCode;
        [IgnoreMember] public string Message => Error.Message;
        /// <summary>
        /// Both conditions must hold: a FailedAsWarning result with ErrorCode.None still counts as
        /// a Failure.
        /// </summary>
        [IgnoreMember] public bool Success => Result == ResultCode.Success && ErrorCode == ErrorCode.None;
        [IgnoreMember] public bool Failure => !Success;

        #endregion

        #region Construction

        public static VoidResult CreateSuccess(string message = null) {
            return CreateVoidResult(ResultCode.Success, ErrorCode.None, message);
        }

        public static VoidResult CreateFailedAsWarning(ErrorCode code = ErrorCode.None, string message = null) {
            return CreateVoidResult(ResultCode.FailedAsWarning, code, message);
        }

        public static VoidResult CreateFailedValidation(ErrorCode code = ErrorCode.None, string message = null) {
            return CreateVoidResult(ResultCode.ValidationFailed, code, message);
        }

        /// <summary>
        /// Keeps the code and message but relabels the result ValidationFailed. For example, Failed
        /// with Building_Busy becomes ValidationFailed with Building_Busy, and a success becomes a
        /// failure.
        /// </summary>
        public static VoidResult CreateFailedValidation(VoidResult voidResult) {
            return CreateVoidResult(ResultCode.ValidationFailed, voidResult.ErrorCode, voidResult.Message);
        }

        public static VoidResult CreateFailed(ErrorCode code = ErrorCode.None, string message = null) {
            return CreateVoidResult(ResultCode.Failed, code, message);
        }

        public static VoidResult CreateRejected(ErrorCode code = ErrorCode.None, string message = null) {
            return CreateVoidResult(ResultCode.Rejected, code, message);
        }

        public static VoidResult CreateCrashed(ErrorCode code = ErrorCode.None, string message = null) {
            return CreateVoidResult(ResultCode.Crashed, code, message);
        }

        /// <summary>
        /// Wraps the container as given, keeping its ResultCode unchanged.
        /// </summary>
        public static implicit operator VoidResult(ErrorContainer errorContainer) {
            return CreateVoidResult(ref errorContainer);
        }

        /// <summary>
        /// None maps to Success. Any other code, such as Building_Busy, maps to Failed with no
        /// message.
        /// </summary>
        public static implicit operator VoidResult(ErrorCode errorCode) {
            return errorCode == ErrorCode.None ? CreateSuccess() : CreateFailed(errorCode);
        }

        #endregion

        #region Statics

        private static VoidResult CreateVoidResult(ResultCode resultCode, ErrorCode errorCode, string message) {
            var container = new ErrorContainer {ResultCode = resultCode, ErrorCode = errorCode, Message = message};
            return CreateVoidResult(ref container);
        }

        private static VoidResult CreateVoidResult(ref ErrorContainer errorContainer) {
            return new VoidResult {
                Error = errorContainer
            };
        }

        #endregion


        #region ToString

        /// <summary>
        /// For example, CreateFailed(ErrorCode.Unit_Zero, "x") prints [VoidResult: Result=Failed,
        /// ErrorCode=Unit_Zero, Message=x]. A null message is left out.
        /// </summary>
        public override string ToString() {
            var sb = new StringBuilder();

            sb.AppendFormat("[VoidResult: Result={0}, ErrorCode={1}", Result.ToString(), ErrorCode.ToString());

            if (Message != null) {
                sb.AppendFormat(", Message={0}", Message);
            }

            sb.Append(']');

            return sb.ToString();
        }

        /// <summary>
        /// A null Message becomes empty text, so a Building_Busy result with no message gives
        /// "Building_Busy: ".
        /// </summary>
        public string ToShortErrorString() {
            return $"{ErrorCode.ToString()}: {Message}";
        }

        #endregion
    }
}
