namespace SA.Network.Framing.Abstract
{
    /// <summary>
    /// Writes and reads the body of a message frame: which message it is and its data.
    /// </summary>
    public interface IDataCodec : ICodec
    {
    }

    /// <summary>
    /// Writes and reads a whole frame: its kind (ping, message, request, response) and body.
    /// </summary>
    public interface IFrameCodec : ICodec
    {
    }
}
