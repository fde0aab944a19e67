using System.Linq;

namespace Client.Helpers
{
    public static class WwwHelper
    {
        /// <summary>
        /// Matches common network failure words case-insensitively; "bad" and "host" are broad and
        /// can match other error text too. A null error throws.
        /// </summary>
        public static bool TryRecognizeNetworkErrorMessage(string error)
        {
            var lower = error.ToLower();
            var found = (
                lower.Contains("resolve") // Could not Resolve 
                || lower.Contains("bad") // Bad Gateway
                || lower.Contains("gateway") // Gateway
                || lower.Contains("host") // Could not resolve Host
                || lower.Contains("unreachable")); // Network is Unreachable
            return found;
        }

    }
}
