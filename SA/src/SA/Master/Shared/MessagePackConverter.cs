/*
 * Adapts a typed converter to the untyped IMessagePackConverter interface. The explicit interface
 * methods cast the object argument to T and forward to the abstract typed ToBuffer and FromBuffer
 * that subclasses implement.
 */
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Protocol;
using SA.Common.Versioning;
using SA.Shared.Logic.Common;

namespace SA.Master.Shared
{
    public abstract class MessagePackConverter<T> : IMessagePackConverter
    {
        public abstract byte[] ToBuffer(T data);
        public abstract T FromBuffer(byte[] buffer);

        #region Implementation of IMessagePackConverter

        byte[] IMessagePackConverter.ToBuffer(object data)
        {
            // Throws InvalidCastException when data is not a T.
            return ToBuffer((T)data);
        }

        object IMessagePackConverter.FromBuffer(byte[] buffer)
        {
            return FromBuffer(buffer);
        }
        #endregion
    }
}
