/*
 * Contract for two-way lookup between types and long identifiers, plus categories and protocol CRC
 * and checksum.
 */
using System;

namespace Comfort.Communication
{
    public interface ITypesRegistry
    {
        Type[] Categories { get; }
        int ProtocolCrc { get; }
        int ProtocolCheckSum { get; }
        Type GetType(long id);
        long Identifier<T>(T t);
        long Identifier(Type type);
    }
}
