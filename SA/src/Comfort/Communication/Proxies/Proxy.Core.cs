/*
 * Builds the sending side of remote calls. Each proxy keeps a CommunicationId and a pipe, and each
 * call takes a writer from the pipe, writes the id, then a selector byte, then the arguments
 * through per-parameter serializers, and disposes the writer. The generic action proxies are
 * turned into typed delegates by their Create methods, so callers invoke a plain delegate and a
 * message goes out. Proxy4IRemoteCommunicator writes fixed selector bytes 0 to 4 for Validate,
 * Register and Unregister. When the pipe returns no writer, a call only reports an error and
 * writes nothing.
 */
using System;
using System.IO;
using Comfort.Common;
using Comfort.Communication.Core;
using CommunicationException = Comfort.Communication.Core.CommunicationException;
#pragma warning disable 1591, 0219, 0414

namespace Comfort.Communication.Proxies
{
    /// <summary>
    /// Holds a remote object reference. Drop clears it, and after that Get returns null.
    /// </summary>
    [System.Diagnostics.DebuggerDisplay("Proxy: {_obj.GetType().Name}")]
    internal sealed class Proxy
    {
        private object _obj;
        internal Proxy(object obj)
        {
            _obj = obj;
        }
        internal object Get { get { return _obj; } }

        internal void Drop()
        {
            _obj = null;
        }
    }

    // --------------------------------------------------------

    internal sealed class Proxy4Action
    {
        private CommunicationId _communicationId;
        /// <summary>
        /// Selector byte written after the id on each call. The value byte.MaxValue suppresses it,
        /// so this byte cannot itself select a member with that value.
        /// </summary>
        private readonly byte _offset;
        private readonly IPipe _pipe;

        public Proxy4Action(ref CommunicationId id, byte offset, IPipe pipe)
        {
            _communicationId = id;
            _offset = offset;
            _pipe = pipe;
        }

        /// <summary>
        /// Sends a call with no arguments. With an offset of 3 the message is the id followed by
        /// the single byte 3. With byte.MaxValue it is the id alone.
        /// </summary>
        public void Execute()
        {
            // A null writer is treated as a closed pipe. The call is then reported through the
            // pipe's error handler and not retried.
            BinaryWriter writer = _pipe.CreateWriter();
            if (writer != null)
            {
                // Disposing the writer is assumed to send the finished message through the pipe.
                // Nothing is written after it is closed.
                using (writer)
                {
                    _communicationId.Serialize(writer);
                    // An offset of byte.MaxValue means the id alone picks the target, as with a
                    // plain callback, so no offset byte is written.
                    if (_offset != byte.MaxValue) writer.Write(_offset);
                }
            }
            else
                _pipe.ErrorHandler.ErrorFormat("Can't execute remote action on closed proxy:{0}", GetType());
        }
    }

    // --------------------------------------------------------

    internal sealed class Proxy4ActionT<T>
    {
        private CommunicationId _communicationId;
        private readonly byte _offset;
        private readonly IPipe _pipe;

        /// <summary>
        /// Built for T by the caller and passed to Create. Execute relies on it being set and runs
        /// it on every call.
        /// </summary>
        private readonly AdvancedBinary.Core.TypeSerializer _serializer;

        /// <summary>
        /// The parameterless constructor leaves every field unset. Execute needs the instance built
        /// through Create.
        /// </summary>
        internal Proxy4ActionT() { }

        private Proxy4ActionT(ref CommunicationId id, byte offset, IPipe pipe, AdvancedBinary.Core.TypeSerializer serializer)
        {
            _communicationId = id;
            _offset = offset;
            _pipe = pipe;

            _serializer = serializer;
        }

        /// <summary>
        /// The returned delegate keeps the proxy alive as its target, so the id, offset, pipe and
        /// serializer live as long as the delegate.
        /// </summary>
        public static Delegate Create(Type delagateType, ref CommunicationId id, byte offset, IPipe pipe,
            AdvancedBinary.Core.TypeSerializer serializer)
        {
            Proxy4ActionT<T> proxy = new Proxy4ActionT<T>(ref id, offset, pipe, serializer);
            // Binds a typed delegate to the private Execute by name. The delegate's signature must
            // match Execute(T), or CreateDelegate throws.
            return Delegate.CreateDelegate(delagateType, proxy, "Execute");
        }

        /// <summary>
        /// Private and reached only through the delegate from Create. The message is the id, the
        /// optional offset byte, then param0 as written by _serializer, with no length or type tag
        /// added here.
        /// </summary>
        private void Execute(T param0)
        {
            BinaryWriter writer = _pipe.CreateWriter();
            if (writer != null)
            {
                using (writer)
                {
                    _communicationId.Serialize(writer);
                    if (_offset != byte.MaxValue) writer.Write(_offset);

                    // The serializer also receives the pipe. A wrapper-typed argument, such as a
                    // callback, is added to the pipe and travels as its id rather than as a copy.
                    _serializer(writer, _pipe, param0);
                }
            }
            else
                _pipe.ErrorHandler.ErrorFormat("Can't execute remote action on closed proxy:{0}", GetType());
        }
    }

    // --------------------------------------------------------

    internal sealed class Proxy4ActionTT<T0, T1>
    {
        private CommunicationId _communicationId;
        private readonly byte _offset;
        private readonly IPipe _pipe;

        /// <summary>
        /// One serializer per parameter, matched by position: _serializer0 writes param0 and
        /// _serializer1 writes param1.
        /// </summary>
        private readonly AdvancedBinary.Core.TypeSerializer _serializer0;
        private readonly AdvancedBinary.Core.TypeSerializer _serializer1;

        internal Proxy4ActionTT() { }

        private Proxy4ActionTT(ref CommunicationId id, byte offset, IPipe pipe,
            AdvancedBinary.Core.TypeSerializer serializer0, AdvancedBinary.Core.TypeSerializer serializer1)
        {
            _communicationId = id;
            _offset = offset;
            _pipe = pipe;

            _serializer0 = serializer0;
            _serializer1 = serializer1;
        }

        public static Delegate Create(Type delagateType, ref CommunicationId id, byte offset, IPipe pipe,
            AdvancedBinary.Core.TypeSerializer serializer0, AdvancedBinary.Core.TypeSerializer serializer1)
        {
            Proxy4ActionTT<T0, T1> proxy = new Proxy4ActionTT<T0, T1>(ref id, offset, pipe, serializer0, serializer1);
            return Delegate.CreateDelegate(delagateType, proxy, "Execute");
        }

        /// <summary>
        /// Arguments are written back to back in declaration order with no separators or count. The
        /// receiving side has to read them in the same order and with the same types.
        /// </summary>
        private void Execute(T0 param0, T1 param1)
        {
            BinaryWriter writer = _pipe.CreateWriter();
            if (writer != null)
            {
                using (writer)
                {
                    _communicationId.Serialize(writer);
                    if (_offset != byte.MaxValue) writer.Write(_offset);

                    // If this serializer throws, the using block still disposes the writer.
                    // Whether a partly written message is sent depends on the pipe's writer.
                    _serializer0(writer, _pipe, param0);
                    _serializer1(writer, _pipe, param1);
                }
            }
            else
                _pipe.ErrorHandler.ErrorFormat("Can't execute remote action on closed proxy:{0}", GetType());
        }
    }

    // --------------------------------------------------------

    internal sealed class Proxy4ActionTTT<T0, T1, T2>
    {
        private CommunicationId _communicationId;
        private readonly byte _offset;
        private readonly IPipe _pipe;

        /// <summary>
        /// Three serializers, one per parameter, in the same positional order as Execute's
        /// arguments.
        /// </summary>
        private readonly AdvancedBinary.Core.TypeSerializer _serializer0;
        private readonly AdvancedBinary.Core.TypeSerializer _serializer1;
        private readonly AdvancedBinary.Core.TypeSerializer _serializer2;

        internal Proxy4ActionTTT() { }

        private Proxy4ActionTTT(ref CommunicationId id, byte offset, IPipe pipe,
            AdvancedBinary.Core.TypeSerializer serializer0, AdvancedBinary.Core.TypeSerializer serializer1, AdvancedBinary.Core.TypeSerializer serializer2)
        {
            _communicationId = id;
            _offset = offset;
            _pipe = pipe;

            _serializer0 = serializer0;
            _serializer1 = serializer1;
            _serializer2 = serializer2;
        }

        public static Delegate Create(Type delagateType, ref CommunicationId id, byte offset, IPipe pipe,
            AdvancedBinary.Core.TypeSerializer serializer0, AdvancedBinary.Core.TypeSerializer serializer1, AdvancedBinary.Core.TypeSerializer serializer2)
        {
            Proxy4ActionTTT<T0, T1, T2> proxy = new Proxy4ActionTTT<T0, T1, T2>(ref id, offset, pipe, serializer0, serializer1, serializer2);
            return Delegate.CreateDelegate(delagateType, proxy, "Execute");
        }

        /// <summary>
        /// Same layout as the two-argument form. For example, with offset 1 and arguments a, b and
        /// c, the message is the id, the byte 1, then a, b and c in that order.
        /// </summary>
        private void Execute(T0 param0, T1 param1, T2 param2)
        {
            BinaryWriter writer = _pipe.CreateWriter();
            if (writer != null)
            {
                using (writer)
                {
                    _communicationId.Serialize(writer);
                    if (_offset != byte.MaxValue) writer.Write(_offset);

                    _serializer0(writer, _pipe, param0);
                    _serializer1(writer, _pipe, param1);
                    _serializer2(writer, _pipe, param2);
                }
            }
            else
                _pipe.ErrorHandler.ErrorFormat("Can't execute remote action on closed proxy:{0}", GetType());
        }
    }

    // --------------------------------------------------------

    internal sealed class Proxy4ActionTTTT<T0, T1, T2, T3>
    {
        private CommunicationId _communicationId;
        private readonly byte _offset;
        private readonly IPipe _pipe;

        /// <summary>
        /// Four serializers, one per parameter, in positional order.
        /// </summary>
        private readonly AdvancedBinary.Core.TypeSerializer _serializer0;
        private readonly AdvancedBinary.Core.TypeSerializer _serializer1;
        private readonly AdvancedBinary.Core.TypeSerializer _serializer2;
        private readonly AdvancedBinary.Core.TypeSerializer _serializer3;

        internal Proxy4ActionTTTT() { }

        private Proxy4ActionTTTT(ref CommunicationId id, byte offset, IPipe pipe,
            AdvancedBinary.Core.TypeSerializer serializer0, AdvancedBinary.Core.TypeSerializer serializer1, AdvancedBinary.Core.TypeSerializer serializer2, AdvancedBinary.Core.TypeSerializer serializer3)
        {
            _communicationId = id;
            _offset = offset;
            _pipe = pipe;

            _serializer0 = serializer0;
            _serializer1 = serializer1;
            _serializer2 = serializer2;
            _serializer3 = serializer3;
        }

        public static Delegate Create(Type delagateType, ref CommunicationId id, byte offset, IPipe pipe,
            AdvancedBinary.Core.TypeSerializer serializer0, AdvancedBinary.Core.TypeSerializer serializer1, AdvancedBinary.Core.TypeSerializer serializer2, AdvancedBinary.Core.TypeSerializer serializer3)
        {
            Proxy4ActionTTTT<T0, T1, T2, T3> proxy = new Proxy4ActionTTTT<T0, T1, T2, T3>(ref id, offset, pipe, serializer0, serializer1, serializer2, serializer3);
            return Delegate.CreateDelegate(delagateType, proxy, "Execute");
        }

        /// <summary>
        /// Four-argument form of the same layout: the id, the optional offset, then param0 to
        /// param3 in order.
        /// </summary>
        private void Execute(T0 param0, T1 param1, T2 param2, T3 param3)
        {
            BinaryWriter writer = _pipe.CreateWriter();
            if (writer != null)
            {
                using (writer)
                {
                    _communicationId.Serialize(writer);
                    if (_offset != byte.MaxValue) writer.Write(_offset);

                    _serializer0(writer, _pipe, param0);
                    _serializer1(writer, _pipe, param1);
                    _serializer2(writer, _pipe, param2);
                    _serializer3(writer, _pipe, param3);
                }
            }
            else
                _pipe.ErrorHandler.ErrorFormat("Can't execute remote action on closed proxy:{0}", GetType());
        }
    }

    // --------------------------------------------------------

    internal sealed class Proxy4IRemoteCommunicator : Comfort.Communication.Core.IRemoteCommunicator
    {
        /// <summary>
        /// The id of the remote communicator. WrappersManager.Start obtains this proxy through
        /// proxies.Get&lt;IRemoteCommunicator&gt;(0L), so it is the index 0 entry.
        /// </summary>
        private CommunicationId _communicationId;
        private readonly IPipe _pipe;

        private Proxy4IRemoteCommunicator(ref CommunicationId id, IPipe pipe)
        {
            _communicationId = id;
            _pipe = pipe;
        }

        /// <summary>
        /// The only way to build this proxy, since the constructor is private.
        /// </summary>
        internal static Proxy4IRemoteCommunicator Create(ref CommunicationId id, IPipe pipe)
        {
            return new Proxy4IRemoteCommunicator(ref id, pipe);
        }

        /// <summary>
        /// Sent first by WrappersManager.Start, before any Register. The message is the id,
        /// selector 0, then the definition with its edition string and protocol CRC and checksum,
        /// written by CommunicatorDefinitionExtension.Write.
        /// </summary>
        public void Validate(Comfort.Communication.Core.CommunicatorDefinition definition)
        {
            BinaryWriter writer = _pipe.CreateWriter();
            if (writer != null)
            {
                using (writer)
                {
                    _communicationId.Serialize(writer);
                    // Unlike the action proxies, every method here always writes its selector: 0
                    // Validate, 1 Register one id, 2 Register many, 3 Unregister one, 4 Unregister
                    // many.
                    writer.Write((byte)0);

                    CommunicatorDefinitionExtension.Write(writer, definition);
                }
            }
            else
                LogConnectionError();
        }

        /// <summary>
        /// Used by WrappersManager.Add once the communicator is set. The message is this proxy's
        /// id, the byte 1, then the newly stored id.
        /// </summary>
        public void Register(Comfort.Communication.Core.CommunicationId id)
        {
            BinaryWriter writer = _pipe.CreateWriter();
            if (writer != null)
            {
                using (writer)
                {
                    _communicationId.Serialize(writer);
                    writer.Write((byte)1);

                    id.Serialize(writer);
                }
            }
            else
                LogConnectionError();
        }

        /// <summary>
        /// Used by WrappersManager.Start to announce in one message every id added before the
        /// connection. With three ids the message is this proxy's id, the byte 2, the int 3, then
        /// the three ids.
        /// </summary>
        public void Register(Comfort.Communication.Core.CommunicationId[] ids)
        {
            BinaryWriter writer = _pipe.CreateWriter();
            if (writer != null)
            {
                using (writer)
                {
                    _communicationId.Serialize(writer);
                    writer.Write((byte)2);

                    // The array forms write an int count before the ids. A null array throws here.
                    writer.Write(ids.Length);
                    foreach (Comfort.Communication.Core.CommunicationId id in ids)
                        id.Serialize(writer);
                }
            }
            else
                LogConnectionError();
        }

        /// <summary>
        /// Called by WrappersManager after an entry has already left its local table. If the pipe
        /// is closed, only an error is logged and the remote side is not told.
        /// </summary>
        public void Unregister(Comfort.Communication.Core.CommunicationId id)
        {
            BinaryWriter writer = _pipe.CreateWriter();
            if (writer != null)
            {
                using (writer)
                {
                    _communicationId.Serialize(writer);
                    writer.Write((byte)3);

                    id.Serialize(writer);
                }
            }
            else
                LogConnectionError();
        }

        /// <summary>
        /// Batch counterpart of Unregister. The message is this proxy's id, the byte 4, an int
        /// count, then each id.
        /// </summary>
        public void Unregister(Comfort.Communication.Core.CommunicationId[] ids)
        {
            BinaryWriter writer = _pipe.CreateWriter();
            if (writer != null)
            {
                using (writer)
                {
                    _communicationId.Serialize(writer);
                    writer.Write((byte)4);

                    writer.Write(ids.Length);
                    foreach (Comfort.Communication.Core.CommunicationId id in ids)
                        id.Serialize(writer);
                }
            }
            else
                LogConnectionError();
        }

        /// <summary>
        /// Every communicator method reports a closed pipe with this one fixed message. The action
        /// proxies instead include their type in the message.
        /// </summary>
        private void LogConnectionError()
        {
            _pipe.ErrorHandler.Error("Can't execute Proxy4IRemoteCommunicator on closed connection");
        }
    }
}
