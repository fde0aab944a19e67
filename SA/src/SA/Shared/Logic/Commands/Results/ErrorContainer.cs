using System;
using MessagePack;

namespace SA.Shared.Logic.Commands.Results {
    /// <summary>
    /// Outcome of an operation: the result code, the error code and an optional message. It is
    /// the whole wire form of VoidResult and the first block of a DataResult.
    /// </summary>
    [Serializable]
    [MessagePackObject]
    public struct ErrorContainer {
        [Key(0)] public ResultCode ResultCode { get; set; }

        [Key(1)] public ErrorCode ErrorCode { get; set; }

        [Key(2)] public string Message { get; set; }

        public override string ToString() {
            return Message == null
                ? $"[{ResultCode}: {ErrorCode}]"
                : $"[{ResultCode}: {ErrorCode}, {Message}]";
        }
    }
}
