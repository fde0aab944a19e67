/*
 * Builds conversation Guids from a contact pair or a group id, and reads group ids back.
 */
using System;
using System.Linq;

namespace SA.Messenger.Models
{
    public static class CorrespondenceId
    {
        public static Guid Make(long id0, long id1)
        {
            var id0bytes = BitConverter.GetBytes(id0);
            var id1bytes = BitConverter.GetBytes(id1);

            // The lower id always goes first, so Make(5, 9) equals Make(9, 5); byte order follows
            // BitConverter's machine endianness.
            var guidBytes = id0 < id1
                                ? id0bytes.Concat(id1bytes).ToArray()
                                : id1bytes.Concat(id0bytes).ToArray();

            return new Guid(guidBytes);
        }

        public static Guid Make(long groupId)
        {
            var groupIdBytes = BitConverter.GetBytes(groupId);

            // The first half is zero and groupId fills bytes 8 to 15, where ToGroupId reads it
            // back.
            return new Guid(0, 0, 0, groupIdBytes);
        }

        public static long ToGroupId(Guid guid)
        {
            var bytes = guid.ToByteArray();

            return BitConverter.ToInt64(bytes, 8);
        }
    }
}
