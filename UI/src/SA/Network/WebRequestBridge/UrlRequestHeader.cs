namespace SA.Network.WebRequestBridge
{
    /// <summary>
    /// An HTTP header to send with a request.
    /// </summary>
    public struct UrlRequestHeader
    {
        public UrlRequestHeader(string name, string value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; private set; }

        public string Value { get; private set; }
    }
}
