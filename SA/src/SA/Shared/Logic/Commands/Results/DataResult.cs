using System;
using System.Text;

namespace SA.Shared.Logic.Commands.Results {
    /// <summary>
    /// A VoidResult that also carries the data of a successful operation. It goes over the wire as
    /// two blocks, Error then Data (see MessagePackUtil), so it has no formatter of its own.
    /// </summary>
    [Serializable]
    public struct DataResult<T> {
        #region Properties

        public ErrorContainer Error { get; set; }

        public T Data { get; set; }

        #endregion

        #region Derived properties

        public ResultCode Result => Error.ResultCode;
        public ErrorCode ErrorCode => Error.ErrorCode;
        public string Message => Error.Message;
        /// <summary>
        /// Same rule as VoidResult: Success result code and no error code.
        /// </summary>
        public bool Success => Result == ResultCode.Success && ErrorCode == ErrorCode.None;
        public bool Failure => !Success;

        #endregion

        #region Construction

        public static DataResult<T> CreateSuccessData(T data, string message = null) {
            return new DataResult<T> {
                Error = new ErrorContainer {ResultCode = ResultCode.Success, ErrorCode = ErrorCode.None, Message = message},
                Data = data
            };
        }

        public static DataResult<T> CreateFailedData(ErrorCode code = ErrorCode.None, string message = null) {
            return new DataResult<T> {
                Error = new ErrorContainer {ResultCode = ResultCode.Failed, ErrorCode = code, Message = message}
            };
        }

        public static implicit operator DataResult<T>(T data) {
            return CreateSuccessData(data);
        }

        /// <summary>
        /// None becomes a success with default data and any other code becomes Failed.
        /// </summary>
        public static implicit operator DataResult<T>(ErrorCode errorCode) {
            return errorCode == ErrorCode.None ? CreateSuccessData(default(T)) : CreateFailedData(errorCode);
        }

        public static implicit operator DataResult<T>(ErrorContainer errorContainer) {
            return new DataResult<T> {Error = errorContainer};
        }

        public static implicit operator DataResult<T>(VoidResult voidResult) {
            return new DataResult<T> {Error = voidResult.Error};
        }

        public static implicit operator VoidResult(DataResult<T> dataResult) {
            return dataResult.Error;
        }

        #endregion

        #region ToString

        public override string ToString() {
            var sb = new StringBuilder();

            sb.AppendFormat("[DataResult: Result={0}, ErrorCode={1}", Result.ToString(), ErrorCode.ToString());

            if (Message != null) {
                sb.AppendFormat(", Message={0}", Message);
            }

            if (Data != null) {
                sb.AppendFormat(", Data={0}", Data);
            }

            sb.Append(']');

            return sb.ToString();
        }

        #endregion
    }
}
