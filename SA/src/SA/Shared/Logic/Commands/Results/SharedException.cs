using System;

namespace SA.Shared.Logic.Commands.Results {
    /// <summary>
    /// Thrown by shared logic for a broken rule it cannot report through a result; callers that
    /// catch it turn Code back into a result.
    /// </summary>
    public sealed class SharedException : Exception {
        public SharedException(ErrorCode code, string message = null)
            : base(message == null ? code.ToString() : code + ": " + message) {
            Code = code;
        }

        public ErrorCode Code { get; }
    }
}
