using System;

namespace HTTP
{
  /// <summary>
  /// Exceptions based on HTTP status codes, or an internally exceptions.
  /// </summary>
  public class HTTPException : Exception
  {
    /// <summary>
    /// Carries only a message, with no status code stored.
    /// </summary>
    public HTTPException(string message) : base(message)
    {
    }
  }
}
