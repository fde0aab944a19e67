/*
 * Turns incoming messages into calls on an IRemoteCommunicator: each message starts with an opcode
 * byte selecting validate, register or unregister, with single and batch forms of the last two.
 * Batch forms carry an Int32 count followed by that many serialized ids, and ReadCount bounds that
 * count before an array is allocated.
 */
using System;
using System.IO;
using Comfort.Communication.Core;

namespace Comfort.Communication.Wrappers
{
    internal sealed class Wrapper4IRemoteCommunicator : IWrapper
    {
        private IRemoteCommunicator _target;

        private Wrapper4IRemoteCommunicator(long registryId, IRemoteCommunicator target)
        {
            RegistryId = registryId;
            _target = target;
        }

        public long RegistryId { get; private set; }

        internal static IWrapper Create(long registryId, IRemoteCommunicator target)
        {
            return new Wrapper4IRemoteCommunicator(registryId, target);
        }

        void IWrapper.Parse(BinaryReader reader, IPipe pipe)
        {
            // Opcodes: 0 validates a communicator definition, 1 and 2 register one or many ids, 3
            // and 4 unregister one or many; any other byte throws.
            switch (reader.ReadByte())
            {
                case 0:
                    _target.Validate(reader.ReadCommunicatorDefinition());
                    break;
                case 1:
                    _target.Register(CommunicationId.Deserialize(reader));
                    break;
                case 2:
                    {
                        var count = ReadCount(reader);
                        var ids = new CommunicationId[count];
                        for (var i = 0; i < count; i++)
                        {
                            ids[i] = CommunicationId.Deserialize(reader);
                        }

                        _target.Register(ids);
                    }
                    break;
                case 3:
                    _target.Unregister(CommunicationId.Deserialize(reader));
                    break;
                case 4:
                    {
                        var count = ReadCount(reader);
                        var ids = new CommunicationId[count];
                        for (var i = 0; i < count; i++)
                        {
                            ids[i] = CommunicationId.Deserialize(reader);
                        }

                        _target.Unregister(ids);
                    }
                    break;
                default:
                    throw new Exception();
            }
        }

        public void Drop()
        {
            _target = null;
        }

        /// <summary>
        /// Rejects a negative count and, on seekable streams, a count above the remaining bytes:
        /// with length 100 and position 60, a count of 41 throws while 40 passes. Non-seekable
        /// streams get only the negative check.
        /// </summary>
        private static int ReadCount(BinaryReader reader)
        {
            var count = reader.ReadInt32();
            var stream = reader.BaseStream;
            if (count < 0 || (stream.CanSeek && count > stream.Length - stream.Position))
            {
                throw new InvalidDataException($"Invalid element count: {count}");
            }
            return count;
        }
    }
}
