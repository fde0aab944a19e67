using System.IO;
using System.Collections.Generic;
using System.Net.Sockets;

namespace HTTP
{
  /// <summary>
  /// Base class for requests and responses.
  /// </summary>
  public class BaseHTTP
  {
    protected static byte[] EOL = new byte[] { 0x0D, 0x0A };
  }

  #region Headers

  /// <summary>
  /// HTTP headers for requests and responses.
  /// </summary>
  public class Headers
  {
    private Dictionary<string, List<string>> headers = new Dictionary<string, List<string>>();

    /// <summary>
    /// Adds a new header element
    /// </summary>
    public void Add(string name, string value)
    {
      GetAll(name).Add(value);
    }

    /// <summary>
    /// Returns the first value of the header 'name'
    /// </summary>
    public string Get(string name)
    {
      var headers = this.GetAll(name);
      if (headers.Count == 0)
        return string.Empty;

      return headers[0];
    }

    public bool Contains(string name)
    {
      var headers = this.GetAll(name);
      if (headers.Count == 0)
        return false;

      return true;
    }

    /// <summary>
    /// Returns all values of the header 'name', ignoring case
    /// </summary>
    public List<string> GetAll(string name)
    {
      // Case-insensitive linear scan in which the first matching key wins.
      foreach (string key in headers.Keys)
        if (string.Compare(name, key, true) == 0)
          return headers[key];

      // An unknown name is stored with an empty list, so Get and Contains also add keys. Write
      // emits nothing for such empty entries.
      List<string> values = new List<string>();
      headers.Add(name, values);

      return values;
    }

    /// <summary>
    /// Removes all old values of the header 'name' and adds a new value
    /// </summary>
    public void Set(string name, string value)
    {
      // Reuses the existing list, so the key keeps the casing it was first added with.
      List<string> values = GetAll(name);
      values.Clear();
      values.Add(value);
    }

    /// <summary>
    /// Removes the header 'name'
    /// </summary>
    public void Pop(string name)
    {
      // Matches the name case-sensitively, unlike GetAll.
      if (headers.ContainsKey(name))
        headers.Remove(name);
    }

    /// <summary>
    /// Each value is written as its own "Name: value" line ending in CRLF, so a multi-valued header
    /// repeats its name. No blank terminating line is written here.
    /// </summary>
    public void Write(BinaryWriter stream)
    {
      foreach (var kvp in this.headers)
        foreach (string value in kvp.Value)
        {
          stream.Write(System.Text.Encoding.ASCII.GetBytes(kvp.Key + ": " + value));
          stream.Write(EOL);
        }
    }

    /// <summary>
    /// Returns a copy, so callers may modify headers while iterating over it.
    /// </summary>
    public List<string> Keys { get { return new List<string>(this.headers.Keys); } }

    public void Clear() { headers.Clear(); }

    private static byte[] EOL = new byte[] { 0x0D, 0x0A };
  }

  #endregion
}
