using System.IO;
using Comfort.Communication.Core;

namespace AdvancedBinary.Core
{
    /// <summary>
    /// Writes one value of a known declared type. The pipe is where callbacks and handlers inside
    /// the value get their ids.
    /// </summary>
    public delegate void TypeSerializer(BinaryWriter writer, IPipe pipe, object value);

    /// <summary>
    /// Reads back one value that the matching TypeSerializer wrote. Callback ids become proxies
    /// that send through the pipe.
    /// </summary>
    public delegate object TypeDeserializer(BinaryReader reader, IPipe pipe);
}
