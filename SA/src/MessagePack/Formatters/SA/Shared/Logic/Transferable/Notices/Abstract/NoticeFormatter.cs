#pragma warning disable 219
#pragma warning disable 162
#pragma warning disable 168


namespace MessagePack.Formatters.SA.Shared.Logic.Transferable.Notices.Abstract
{
    using System;
    using MessagePack;

    /// <summary>
    /// Writes a Notice as a two-element array [key, payload], where the key names the concrete type
    /// and the payload is written by that type's own formatter. The keys are part of the wire
    /// format shared with the server, so an existing key must never be renumbered or reused for
    /// another type, or stored and received data will be rebuilt as the wrong type.
    /// </summary>
    public sealed class NoticeFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::SA.Shared.Logic.Transferable.Notices.Abstract.Notice>
    {
        /// <summary>
        /// Maps each concrete type to its wire key and to the switch case that writes it. Both
        /// numbers are equal here, but Serialize writes Key to the stream and switches on Value, so
        /// a new entry must keep Key matching the server and Value matching a case below.
        /// </summary>
        readonly global::System.Collections.Generic.Dictionary<global::System.RuntimeTypeHandle, global::System.Collections.Generic.KeyValuePair<int, int>> typeToKeyAndJumpMap;
        /// <summary>
        /// Reverse of the table above for reading: wire key to switch case. Every key in
        /// typeToKeyAndJumpMap must appear here with the same case number, or a type that can be
        /// written cannot be read back.
        /// </summary>
        readonly global::System.Collections.Generic.Dictionary<int, int> keyToJumpMap;

        /// <summary>
        /// Builds both lookup tables once per instance. Nothing later adds to them or removes from
        /// them, so Serialize and Deserialize only ever read them, and the set of known types is
        /// fixed when the formatter is created.
        /// </summary>
        public NoticeFormatter()
        {
            // The comparer lets RuntimeTypeHandle be used as a key without boxing. The capacity 33
            // equals the number of entries; a larger table still works, it just grows.
            this.typeToKeyAndJumpMap = new global::System.Collections.Generic.Dictionary<global::System.RuntimeTypeHandle, global::System.Collections.Generic.KeyValuePair<int, int>>(33, global::MessagePack.Internal.RuntimeTypeHandleEqualityComparer.Default)
            {
                { typeof(global::SA.Shared.Logic.Storable.Reports.Corporations.CorporationJoinedReport).TypeHandle, new global::System.Collections.Generic.KeyValuePair<int, int>(0, 0) },
                { typeof(global::SA.Shared.Logic.Storable.Reports.Corporations.CorporationLeaderChangedReport).TypeHandle, new global::System.Collections.Generic.KeyValuePair<int, int>(1, 1) },
                { typeof(global::SA.Shared.Logic.Storable.Reports.Corporations.CorporationRequestApprovedReport).TypeHandle, new global::System.Collections.Generic.KeyValuePair<int, int>(2, 2) },
                { typeof(global::SA.Shared.Logic.Storable.Reports.Corporations.CorporationRequestRefusedReport).TypeHandle, new global::System.Collections.Generic.KeyValuePair<int, int>(3, 3) },
                { typeof(global::SA.Shared.Logic.Storable.Reports.Corporations.RemovedFromCorporationReport).TypeHandle, new global::System.Collections.Generic.KeyValuePair<int, int>(4, 4) },
                { typeof(global::SA.Shared.Logic.Storable.Reports.DailyEventFinishedReport).TypeHandle, new global::System.Collections.Generic.KeyValuePair<int, int>(5, 5) },
                { typeof(global::SA.Shared.Logic.Storable.Reports.MilestoneReachedReport).TypeHandle, new global::System.Collections.Generic.KeyValuePair<int, int>(6, 6) },
                { typeof(global::SA.Shared.Logic.Storable.Reports.Flight.Battle.BattleReport).TypeHandle, new global::System.Collections.Generic.KeyValuePair<int, int>(7, 7) },
                { typeof(global::SA.Shared.Logic.Storable.Reports.Flight.Espionage.DefenderEspionageReport).TypeHandle, new global::System.Collections.Generic.KeyValuePair<int, int>(8, 8) },
                { typeof(global::SA.Shared.Logic.Storable.Reports.Flight.Espionage.EspionageReport).TypeHandle, new global::System.Collections.Generic.KeyValuePair<int, int>(9, 9) },
                { typeof(global::SA.Shared.Logic.Storable.Reports.Flight.MissionImpossibleReport).TypeHandle, new global::System.Collections.Generic.KeyValuePair<int, int>(10, 10) },
                { typeof(global::SA.Shared.Logic.Storable.Reports.Flight.Warning.WarningCanceledReport).TypeHandle, new global::System.Collections.Generic.KeyValuePair<int, int>(11, 11) },
                { typeof(global::SA.Shared.Logic.Storable.Reports.Flight.Warning.WarningReport).TypeHandle, new global::System.Collections.Generic.KeyValuePair<int, int>(12, 12) },
                { typeof(global::SA.Shared.Logic.Storable.Reports.Leagues.CorporationLeagueChangedReport).TypeHandle, new global::System.Collections.Generic.KeyValuePair<int, int>(13, 13) },
                { typeof(global::SA.Shared.Logic.Storable.Reports.Leagues.UserLeagueChangedReport).TypeHandle, new global::System.Collections.Generic.KeyValuePair<int, int>(14, 14) },
                { typeof(global::SA.Shared.Logic.Transferable.Notices.ApplyNicknameTokenNotice).TypeHandle, new global::System.Collections.Generic.KeyValuePair<int, int>(15, 15) },
                { typeof(global::SA.Shared.Logic.Transferable.Notices.BaseTeleportedNotice).TypeHandle, new global::System.Collections.Generic.KeyValuePair<int, int>(16, 16) },
                { typeof(global::SA.Shared.Logic.Transferable.Notices.ChangeNicknameNotice).TypeHandle, new global::System.Collections.Generic.KeyValuePair<int, int>(17, 17) },
                { typeof(global::SA.Shared.Logic.Transferable.Notices.Corporations.CorporationAssetsUpdatedNotice).TypeHandle, new global::System.Collections.Generic.KeyValuePair<int, int>(18, 18) },
                { typeof(global::SA.Shared.Logic.Transferable.Notices.Corporations.CorporationEfficiencyEarnedNotice).TypeHandle, new global::System.Collections.Generic.KeyValuePair<int, int>(19, 19) },
                { typeof(global::SA.Shared.Logic.Transferable.Notices.Corporations.CorporationNewsAddedNotice).TypeHandle, new global::System.Collections.Generic.KeyValuePair<int, int>(20, 20) },
                { typeof(global::SA.Shared.Logic.Transferable.Notices.Corporations.CorporationRequestCanceledNotice).TypeHandle, new global::System.Collections.Generic.KeyValuePair<int, int>(21, 21) },
                { typeof(global::SA.Shared.Logic.Transferable.Notices.Corporations.CorporationSalaryReceivedNotice).TypeHandle, new global::System.Collections.Generic.KeyValuePair<int, int>(22, 22) },
                { typeof(global::SA.Shared.Logic.Transferable.Notices.Corporations.MemberEditedCorporationNotice).TypeHandle, new global::System.Collections.Generic.KeyValuePair<int, int>(23, 23) },
                { typeof(global::SA.Shared.Logic.Transferable.Notices.Corporations.MemberJoinedTheCorporationNotice).TypeHandle, new global::System.Collections.Generic.KeyValuePair<int, int>(24, 24) },
                { typeof(global::SA.Shared.Logic.Transferable.Notices.Corporations.MemberLeftTheCorporationNotice).TypeHandle, new global::System.Collections.Generic.KeyValuePair<int, int>(25, 25) },
                { typeof(global::SA.Shared.Logic.Transferable.Notices.DailyEventPlaceChangedNotice).TypeHandle, new global::System.Collections.Generic.KeyValuePair<int, int>(26, 26) },
                { typeof(global::SA.Shared.Logic.Transferable.Notices.DailyEventStartedNotice).TypeHandle, new global::System.Collections.Generic.KeyValuePair<int, int>(27, 27) },
                { typeof(global::SA.Shared.Logic.Transferable.Notices.ForeignTeleportNotice).TypeHandle, new global::System.Collections.Generic.KeyValuePair<int, int>(28, 28) },
                { typeof(global::SA.Shared.Logic.Transferable.Notices.NpcDestroyedNotice).TypeHandle, new global::System.Collections.Generic.KeyValuePair<int, int>(29, 29) },
                { typeof(global::SA.Shared.Logic.Transferable.Notices.PromoBoughtNotice).TypeHandle, new global::System.Collections.Generic.KeyValuePair<int, int>(30, 30) },
                { typeof(global::SA.Shared.Logic.Transferable.Notices.PromosUpdatedNotice).TypeHandle, new global::System.Collections.Generic.KeyValuePair<int, int>(31, 31) },
                { typeof(global::SA.Shared.Logic.Transferable.Notices.TriggerableRewardReceivedNotice).TypeHandle, new global::System.Collections.Generic.KeyValuePair<int, int>(32, 32) },
            };

            // Adding a notice type means a new entry here, one in typeToKeyAndJumpMap, and a
            // matching case in both switches; missing any one breaks the round trip for that type.
            this.keyToJumpMap = new global::System.Collections.Generic.Dictionary<int, int>(33)
            {
                { 0, 0 },
                { 1, 1 },
                { 2, 2 },
                { 3, 3 },
                { 4, 4 },
                { 5, 5 },
                { 6, 6 },
                { 7, 7 },
                { 8, 8 },
                { 9, 9 },
                { 10, 10 },
                { 11, 11 },
                { 12, 12 },
                { 13, 13 },
                { 14, 14 },
                { 15, 15 },
                { 16, 16 },
                { 17, 17 },
                { 18, 18 },
                { 19, 19 },
                { 20, 20 },
                { 21, 21 },
                { 22, 22 },
                { 23, 23 },
                { 24, 24 },
                { 25, 25 },
                { 26, 26 },
                { 27, 27 },
                { 28, 28 },
                { 29, 29 },
                { 30, 30 },
                { 31, 31 },
                { 32, 32 },
            };
        }

        /// <summary>
        /// Returns the number of bytes written starting at offset. bytes may be replaced by a
        /// larger buffer through ref, so callers must use the array they get back.
        /// </summary>
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Transferable.Notices.Abstract.Notice value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            // Filled only when TryGetValue succeeds. Key is written to the stream and Value
            // selects the case. For a BattleReport the entry is (7, 7), so key 7 is written and
            // case 7 runs.
            global::System.Collections.Generic.KeyValuePair<int, int> keyValuePair;
            // Lookup is by the exact runtime type, not by assignability. A subclass of a listed
            // type, or any Notice type not in the table, finds no entry and is written as nil, so
            // it arrives as null rather than as its base type.
            if (value != null && this.typeToKeyAndJumpMap.TryGetValue(value.GetType().TypeHandle, out keyValuePair))
            {
                // Saved before the header is written, because every write advances offset and the
                // caller needs the total span, not the final position.
                var startOffset = offset;
                // The header is written before the key and payload, so the count must stay 2;
                // Deserialize rejects any other array length.
                offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 2);
                // Only this integer travels with the payload and no type name is written, so the
                // reader relies entirely on keyToJumpMap to pick the formatter. With a one-byte
                // fixarray header and key 7 taking one byte, the payload starts at startOffset +
                // 2.
                offset += global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, keyValuePair.Key);
                // A jump value with no case writes the header and key but no payload, leaving a
                // one-element array that Deserialize would misread; every jump value in the table
                // needs a case.
                switch (keyValuePair.Value)
                {
                    // Each case asks the resolver for the concrete type's formatter.
                    // GetFormatterWithVerify throws when the resolver has none, so every listed
                    // type needs a formatter reachable through formatterResolver. Otherwise
                    // serializing it fails after the header and key are already in the buffer.
                    case 0:
                        // The cast always holds because the table entry was found from value's own
                        // runtime type, and each case matches the type its entry names.
                        offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Reports.Corporations.CorporationJoinedReport>().Serialize(ref bytes, offset, (global::SA.Shared.Logic.Storable.Reports.Corporations.CorporationJoinedReport)value, formatterResolver);
                        // Leaving the switch right after one payload keeps the array at exactly
                        // two elements, which matches the count already written in the header.
                        break;
                    case 1:
                        offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Reports.Corporations.CorporationLeaderChangedReport>().Serialize(ref bytes, offset, (global::SA.Shared.Logic.Storable.Reports.Corporations.CorporationLeaderChangedReport)value, formatterResolver);
                        break;
                    case 2:
                        offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Reports.Corporations.CorporationRequestApprovedReport>().Serialize(ref bytes, offset, (global::SA.Shared.Logic.Storable.Reports.Corporations.CorporationRequestApprovedReport)value, formatterResolver);
                        break;
                    case 3:
                        offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Reports.Corporations.CorporationRequestRefusedReport>().Serialize(ref bytes, offset, (global::SA.Shared.Logic.Storable.Reports.Corporations.CorporationRequestRefusedReport)value, formatterResolver);
                        break;
                    case 4:
                        offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Reports.Corporations.RemovedFromCorporationReport>().Serialize(ref bytes, offset, (global::SA.Shared.Logic.Storable.Reports.Corporations.RemovedFromCorporationReport)value, formatterResolver);
                        break;
                    // Every case differs only in the type argument and the cast. When a case is
                    // copied to add a type, both must be changed together so the formatter and the
                    // cast name the same class as the table entry.
                    case 5:
                        offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Reports.DailyEventFinishedReport>().Serialize(ref bytes, offset, (global::SA.Shared.Logic.Storable.Reports.DailyEventFinishedReport)value, formatterResolver);
                        break;
                    case 6:
                        offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Reports.MilestoneReachedReport>().Serialize(ref bytes, offset, (global::SA.Shared.Logic.Storable.Reports.MilestoneReachedReport)value, formatterResolver);
                        break;
                    // The size added here is whatever the concrete formatter reports. After the
                    // break, offset therefore points just past this notice however long its
                    // payload is.
                    case 7:
                        offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Reports.Flight.Battle.BattleReport>().Serialize(ref bytes, offset, (global::SA.Shared.Logic.Storable.Reports.Flight.Battle.BattleReport)value, formatterResolver);
                        break;
                    // Keys 8 and 9 are separate entries. Because the table is keyed on the exact
                    // runtime type, each of these two types is tagged with its own key, however
                    // the two classes relate to each other.
                    case 8:
                        offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Reports.Flight.Espionage.DefenderEspionageReport>().Serialize(ref bytes, offset, (global::SA.Shared.Logic.Storable.Reports.Flight.Espionage.DefenderEspionageReport)value, formatterResolver);
                        break;
                    case 9:
                        offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Reports.Flight.Espionage.EspionageReport>().Serialize(ref bytes, offset, (global::SA.Shared.Logic.Storable.Reports.Flight.Espionage.EspionageReport)value, formatterResolver);
                        break;
                    case 10:
                        offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Reports.Flight.MissionImpossibleReport>().Serialize(ref bytes, offset, (global::SA.Shared.Logic.Storable.Reports.Flight.MissionImpossibleReport)value, formatterResolver);
                        break;
                    case 11:
                        offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Reports.Flight.Warning.WarningCanceledReport>().Serialize(ref bytes, offset, (global::SA.Shared.Logic.Storable.Reports.Flight.Warning.WarningCanceledReport)value, formatterResolver);
                        break;
                    case 12:
                        offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Reports.Flight.Warning.WarningReport>().Serialize(ref bytes, offset, (global::SA.Shared.Logic.Storable.Reports.Flight.Warning.WarningReport)value, formatterResolver);
                        break;
                    case 13:
                        offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Reports.Leagues.CorporationLeagueChangedReport>().Serialize(ref bytes, offset, (global::SA.Shared.Logic.Storable.Reports.Leagues.CorporationLeagueChangedReport)value, formatterResolver);
                        break;
                    case 14:
                        offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Reports.Leagues.UserLeagueChangedReport>().Serialize(ref bytes, offset, (global::SA.Shared.Logic.Storable.Reports.Leagues.UserLeagueChangedReport)value, formatterResolver);
                        break;
                    // From key 15 on, the types come from the Transferable.Notices namespace
                    // rather than Storable.Reports. The switch treats both groups alike, and the
                    // only thing tying a case to a type is the number shared with the table entry.
                    case 15:
                        offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Transferable.Notices.ApplyNicknameTokenNotice>().Serialize(ref bytes, offset, (global::SA.Shared.Logic.Transferable.Notices.ApplyNicknameTokenNotice)value, formatterResolver);
                        break;
                    case 16:
                        offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Transferable.Notices.BaseTeleportedNotice>().Serialize(ref bytes, offset, (global::SA.Shared.Logic.Transferable.Notices.BaseTeleportedNotice)value, formatterResolver);
                        break;
                    case 17:
                        offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Transferable.Notices.ChangeNicknameNotice>().Serialize(ref bytes, offset, (global::SA.Shared.Logic.Transferable.Notices.ChangeNicknameNotice)value, formatterResolver);
                        break;
                    case 18:
                        offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Transferable.Notices.Corporations.CorporationAssetsUpdatedNotice>().Serialize(ref bytes, offset, (global::SA.Shared.Logic.Transferable.Notices.Corporations.CorporationAssetsUpdatedNotice)value, formatterResolver);
                        break;
                    case 19:
                        offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Transferable.Notices.Corporations.CorporationEfficiencyEarnedNotice>().Serialize(ref bytes, offset, (global::SA.Shared.Logic.Transferable.Notices.Corporations.CorporationEfficiencyEarnedNotice)value, formatterResolver);
                        break;
                    case 20:
                        offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Transferable.Notices.Corporations.CorporationNewsAddedNotice>().Serialize(ref bytes, offset, (global::SA.Shared.Logic.Transferable.Notices.Corporations.CorporationNewsAddedNotice)value, formatterResolver);
                        break;
                    case 21:
                        offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Transferable.Notices.Corporations.CorporationRequestCanceledNotice>().Serialize(ref bytes, offset, (global::SA.Shared.Logic.Transferable.Notices.Corporations.CorporationRequestCanceledNotice)value, formatterResolver);
                        break;
                    case 22:
                        offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Transferable.Notices.Corporations.CorporationSalaryReceivedNotice>().Serialize(ref bytes, offset, (global::SA.Shared.Logic.Transferable.Notices.Corporations.CorporationSalaryReceivedNotice)value, formatterResolver);
                        break;
                    case 23:
                        offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Transferable.Notices.Corporations.MemberEditedCorporationNotice>().Serialize(ref bytes, offset, (global::SA.Shared.Logic.Transferable.Notices.Corporations.MemberEditedCorporationNotice)value, formatterResolver);
                        break;
                    case 24:
                        offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Transferable.Notices.Corporations.MemberJoinedTheCorporationNotice>().Serialize(ref bytes, offset, (global::SA.Shared.Logic.Transferable.Notices.Corporations.MemberJoinedTheCorporationNotice)value, formatterResolver);
                        break;
                    case 25:
                        offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Transferable.Notices.Corporations.MemberLeftTheCorporationNotice>().Serialize(ref bytes, offset, (global::SA.Shared.Logic.Transferable.Notices.Corporations.MemberLeftTheCorporationNotice)value, formatterResolver);
                        break;
                    case 26:
                        offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Transferable.Notices.DailyEventPlaceChangedNotice>().Serialize(ref bytes, offset, (global::SA.Shared.Logic.Transferable.Notices.DailyEventPlaceChangedNotice)value, formatterResolver);
                        break;
                    case 27:
                        offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Transferable.Notices.DailyEventStartedNotice>().Serialize(ref bytes, offset, (global::SA.Shared.Logic.Transferable.Notices.DailyEventStartedNotice)value, formatterResolver);
                        break;
                    case 28:
                        offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Transferable.Notices.ForeignTeleportNotice>().Serialize(ref bytes, offset, (global::SA.Shared.Logic.Transferable.Notices.ForeignTeleportNotice)value, formatterResolver);
                        break;
                    case 29:
                        offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Transferable.Notices.NpcDestroyedNotice>().Serialize(ref bytes, offset, (global::SA.Shared.Logic.Transferable.Notices.NpcDestroyedNotice)value, formatterResolver);
                        break;
                    case 30:
                        offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Transferable.Notices.PromoBoughtNotice>().Serialize(ref bytes, offset, (global::SA.Shared.Logic.Transferable.Notices.PromoBoughtNotice)value, formatterResolver);
                        break;
                    case 31:
                        offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Transferable.Notices.PromosUpdatedNotice>().Serialize(ref bytes, offset, (global::SA.Shared.Logic.Transferable.Notices.PromosUpdatedNotice)value, formatterResolver);
                        break;
                    // This is the highest key in use. A new type would take 33 in both tables and
                    // a case 33 in both switches. The capacity argument of 33 in the constructor
                    // would then be one below the entry count.
                    case 32:
                        offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Transferable.Notices.TriggerableRewardReceivedNotice>().Serialize(ref bytes, offset, (global::SA.Shared.Logic.Transferable.Notices.TriggerableRewardReceivedNotice)value, formatterResolver);
                        break;
                    // With the current table, every Value from 0 to 32 has a case above, so this
                    // branch is not taken. If it were, nothing would be added to offset and the
                    // return would count only the header and key bytes.
                    default:
                        break;
                }

                // Measured from startOffset so the returned size includes the header and key bytes
                // as well as the payload.
                return offset - startOffset;
            }
            else
            {
                // Nil is written both for a null value and for an unregistered type, so the reader
                // cannot tell the two apart; both deserialize to null.
                return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }
        }

        /// <summary>
        /// readSize reports every byte consumed, header and key included, so a caller reading a
        /// list of notices can step to the next one.
        /// </summary>
        public global::SA.Shared.Logic.Transferable.Notices.Abstract.Notice Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            // A nil marker is a single byte, which is why readSize is set to 1 without reading it.
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset))
            {
                // The nil check runs before startOffset is taken, so this early exit sets readSize
                // directly instead of through the subtraction at the end of the method.
                readSize = 1;
                return null;
            }

            // Taken after the nil check and before the header, so the final readSize covers the
            // header, the key and the payload together.
            var startOffset = offset;
            // Only the outer shape is checked; a two-element array whose first element is not an
            // integer fails inside ReadInt32 instead of here.
            if (global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize) != 2)
            {
                // Thrown for any array length other than two, including an empty array, so
                // malformed data stops here rather than being half read.
                throw new System.InvalidOperationException("Invalid Union data was detected. Type:global::SA.Shared.Logic.Transferable.Notices.Abstract.Notice");
            }

            // readSize here holds the header length reported by ReadArrayHeader. That is one byte
            // for the fixarray form Serialize writes, so offset now points at the key.
            offset += readSize;
            // The key is read as a 32-bit integer, matching WriteInt32 in Serialize; the writer
            // picks the shortest MessagePack integer form, so small keys take one byte.
            var key = global::MessagePack.MessagePackBinary.ReadInt32(bytes, offset, out readSize);
            // readSize now holds the key's encoded length, so offset lands on the first byte of
            // the payload. For key 7 after a one-byte header, that is startOffset + 2.
            offset += readSize;
            // Kept separate from key so the wire numbering and the case numbering could differ.
            // With the current table, every key maps to the same number.
            int jumpOffset;
            // An unknown key is not an error: jumpOffset -1 falls to the default case, which skips
            // the payload and returns null, so a payload from a peer that knows more notice kinds
            // is read past without failing.
            if (!keyToJumpMap.TryGetValue(key, out jumpOffset))
            {
                // -1 matches no case, because every case label is 0 or above, so control goes to
                // the default branch.
                jumpOffset = -1;
            }

            // Stays null when the key is unknown, so callers must expect a null Notice even when
            // the stream held a non-nil value.
            global::SA.Shared.Logic.Transferable.Notices.Abstract.Notice result = null;
            // These cases mirror those in Serialize: case n reads the type that Serialize writes
            // under case n. That correspondence is what makes a round trip return the same
            // concrete type that was written.
            switch (jumpOffset)
            {
                // As in Serialize, GetFormatterWithVerify throws if the resolver has no formatter
                // for the type. A known key whose type the resolver cannot handle therefore fails
                // here instead of being skipped by the default branch.
                case 0:
                    // The concrete formatter may itself return null if its payload is nil; the
                    // cast to Notice passes null through unchanged.
                    result = (global::SA.Shared.Logic.Transferable.Notices.Abstract.Notice)formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Reports.Corporations.CorporationJoinedReport>().Deserialize(bytes, offset, formatterResolver, out readSize);
                    // Each case must add its payload size before breaking, or the returned
                    // readSize would cover only the header and key and the next value would be
                    // read from the middle of this one.
                    offset += readSize;
                    // Only one formatter runs per notice, matching the single payload element that
                    // follows the key in the two-element array.
                    break;
                case 1:
                    result = (global::SA.Shared.Logic.Transferable.Notices.Abstract.Notice)formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Reports.Corporations.CorporationLeaderChangedReport>().Deserialize(bytes, offset, formatterResolver, out readSize);
                    offset += readSize;
                    break;
                case 2:
                    result = (global::SA.Shared.Logic.Transferable.Notices.Abstract.Notice)formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Reports.Corporations.CorporationRequestApprovedReport>().Deserialize(bytes, offset, formatterResolver, out readSize);
                    offset += readSize;
                    break;
                case 3:
                    result = (global::SA.Shared.Logic.Transferable.Notices.Abstract.Notice)formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Reports.Corporations.CorporationRequestRefusedReport>().Deserialize(bytes, offset, formatterResolver, out readSize);
                    offset += readSize;
                    break;
                case 4:
                    result = (global::SA.Shared.Logic.Transferable.Notices.Abstract.Notice)formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Reports.Corporations.RemovedFromCorporationReport>().Deserialize(bytes, offset, formatterResolver, out readSize);
                    offset += readSize;
                    break;
                case 5:
                    result = (global::SA.Shared.Logic.Transferable.Notices.Abstract.Notice)formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Reports.DailyEventFinishedReport>().Deserialize(bytes, offset, formatterResolver, out readSize);
                    offset += readSize;
                    break;
                case 6:
                    result = (global::SA.Shared.Logic.Transferable.Notices.Abstract.Notice)formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Reports.MilestoneReachedReport>().Deserialize(bytes, offset, formatterResolver, out readSize);
                    offset += readSize;
                    break;
                // With the sizes in the example below, this formatter would report readSize 40,
                // moving offset from startOffset + 2 to startOffset + 42.
                case 7:
                    result = (global::SA.Shared.Logic.Transferable.Notices.Abstract.Notice)formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Reports.Flight.Battle.BattleReport>().Deserialize(bytes, offset, formatterResolver, out readSize);
                    offset += readSize;
                    break;
                case 8:
                    result = (global::SA.Shared.Logic.Transferable.Notices.Abstract.Notice)formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Reports.Flight.Espionage.DefenderEspionageReport>().Deserialize(bytes, offset, formatterResolver, out readSize);
                    offset += readSize;
                    break;
                // Key 9 is read with the formatter for EspionageReport, not the one used for key
                // 8. Swapping the two numbers on only one side, writer or reader, would hand each
                // payload to the other type's formatter.
                case 9:
                    result = (global::SA.Shared.Logic.Transferable.Notices.Abstract.Notice)formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Reports.Flight.Espionage.EspionageReport>().Deserialize(bytes, offset, formatterResolver, out readSize);
                    offset += readSize;
                    break;
                case 10:
                    result = (global::SA.Shared.Logic.Transferable.Notices.Abstract.Notice)formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Reports.Flight.MissionImpossibleReport>().Deserialize(bytes, offset, formatterResolver, out readSize);
                    offset += readSize;
                    break;
                case 11:
                    result = (global::SA.Shared.Logic.Transferable.Notices.Abstract.Notice)formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Reports.Flight.Warning.WarningCanceledReport>().Deserialize(bytes, offset, formatterResolver, out readSize);
                    offset += readSize;
                    break;
                case 12:
                    result = (global::SA.Shared.Logic.Transferable.Notices.Abstract.Notice)formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Reports.Flight.Warning.WarningReport>().Deserialize(bytes, offset, formatterResolver, out readSize);
                    offset += readSize;
                    break;
                case 13:
                    result = (global::SA.Shared.Logic.Transferable.Notices.Abstract.Notice)formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Reports.Leagues.CorporationLeagueChangedReport>().Deserialize(bytes, offset, formatterResolver, out readSize);
                    offset += readSize;
                    break;
                case 14:
                    result = (global::SA.Shared.Logic.Transferable.Notices.Abstract.Notice)formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Storable.Reports.Leagues.UserLeagueChangedReport>().Deserialize(bytes, offset, formatterResolver, out readSize);
                    offset += readSize;
                    break;
                // Types from the Transferable.Notices namespace start at this case. Their payloads
                // are read in the same way as the report types above.
                case 15:
                    result = (global::SA.Shared.Logic.Transferable.Notices.Abstract.Notice)formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Transferable.Notices.ApplyNicknameTokenNotice>().Deserialize(bytes, offset, formatterResolver, out readSize);
                    offset += readSize;
                    break;
                case 16:
                    result = (global::SA.Shared.Logic.Transferable.Notices.Abstract.Notice)formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Transferable.Notices.BaseTeleportedNotice>().Deserialize(bytes, offset, formatterResolver, out readSize);
                    offset += readSize;
                    break;
                case 17:
                    result = (global::SA.Shared.Logic.Transferable.Notices.Abstract.Notice)formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Transferable.Notices.ChangeNicknameNotice>().Deserialize(bytes, offset, formatterResolver, out readSize);
                    offset += readSize;
                    break;
                case 18:
                    result = (global::SA.Shared.Logic.Transferable.Notices.Abstract.Notice)formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Transferable.Notices.Corporations.CorporationAssetsUpdatedNotice>().Deserialize(bytes, offset, formatterResolver, out readSize);
                    offset += readSize;
                    break;
                case 19:
                    result = (global::SA.Shared.Logic.Transferable.Notices.Abstract.Notice)formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Transferable.Notices.Corporations.CorporationEfficiencyEarnedNotice>().Deserialize(bytes, offset, formatterResolver, out readSize);
                    offset += readSize;
                    break;
                case 20:
                    result = (global::SA.Shared.Logic.Transferable.Notices.Abstract.Notice)formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Transferable.Notices.Corporations.CorporationNewsAddedNotice>().Deserialize(bytes, offset, formatterResolver, out readSize);
                    offset += readSize;
                    break;
                case 21:
                    result = (global::SA.Shared.Logic.Transferable.Notices.Abstract.Notice)formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Transferable.Notices.Corporations.CorporationRequestCanceledNotice>().Deserialize(bytes, offset, formatterResolver, out readSize);
                    offset += readSize;
                    break;
                case 22:
                    result = (global::SA.Shared.Logic.Transferable.Notices.Abstract.Notice)formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Transferable.Notices.Corporations.CorporationSalaryReceivedNotice>().Deserialize(bytes, offset, formatterResolver, out readSize);
                    offset += readSize;
                    break;
                case 23:
                    result = (global::SA.Shared.Logic.Transferable.Notices.Abstract.Notice)formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Transferable.Notices.Corporations.MemberEditedCorporationNotice>().Deserialize(bytes, offset, formatterResolver, out readSize);
                    offset += readSize;
                    break;
                case 24:
                    result = (global::SA.Shared.Logic.Transferable.Notices.Abstract.Notice)formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Transferable.Notices.Corporations.MemberJoinedTheCorporationNotice>().Deserialize(bytes, offset, formatterResolver, out readSize);
                    offset += readSize;
                    break;
                case 25:
                    result = (global::SA.Shared.Logic.Transferable.Notices.Abstract.Notice)formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Transferable.Notices.Corporations.MemberLeftTheCorporationNotice>().Deserialize(bytes, offset, formatterResolver, out readSize);
                    offset += readSize;
                    break;
                case 26:
                    result = (global::SA.Shared.Logic.Transferable.Notices.Abstract.Notice)formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Transferable.Notices.DailyEventPlaceChangedNotice>().Deserialize(bytes, offset, formatterResolver, out readSize);
                    offset += readSize;
                    break;
                case 27:
                    result = (global::SA.Shared.Logic.Transferable.Notices.Abstract.Notice)formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Transferable.Notices.DailyEventStartedNotice>().Deserialize(bytes, offset, formatterResolver, out readSize);
                    offset += readSize;
                    break;
                case 28:
                    result = (global::SA.Shared.Logic.Transferable.Notices.Abstract.Notice)formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Transferable.Notices.ForeignTeleportNotice>().Deserialize(bytes, offset, formatterResolver, out readSize);
                    offset += readSize;
                    break;
                case 29:
                    result = (global::SA.Shared.Logic.Transferable.Notices.Abstract.Notice)formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Transferable.Notices.NpcDestroyedNotice>().Deserialize(bytes, offset, formatterResolver, out readSize);
                    offset += readSize;
                    break;
                case 30:
                    result = (global::SA.Shared.Logic.Transferable.Notices.Abstract.Notice)formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Transferable.Notices.PromoBoughtNotice>().Deserialize(bytes, offset, formatterResolver, out readSize);
                    offset += readSize;
                    break;
                case 31:
                    result = (global::SA.Shared.Logic.Transferable.Notices.Abstract.Notice)formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Transferable.Notices.PromosUpdatedNotice>().Deserialize(bytes, offset, formatterResolver, out readSize);
                    offset += readSize;
                    break;
                // This is the last known key. A key of 33 or more, or any negative key, has no
                // entry in keyToJumpMap and reaches the default branch instead.
                case 32:
                    result = (global::SA.Shared.Logic.Transferable.Notices.Abstract.Notice)formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Transferable.Notices.TriggerableRewardReceivedNotice>().Deserialize(bytes, offset, formatterResolver, out readSize);
                    offset += readSize;
                    break;
                // ReadNextBlock returns the byte length of the value it skipped instead of filling
                // readSize. That is why its result is added to offset directly here.
                default:
                    // ReadNextBlock skips exactly one MessagePack value whatever its shape, which
                    // keeps readSize correct so the enclosing array or map continues reading at
                    // the next element.
                    offset += global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                    // After the skip, readSize still holds the key's length from ReadInt32. The
                    // subtraction below replaces it with the full span.
                    break;
            }

            // Example: header 1 byte, key 7 as 1 byte, payload 40 bytes gives readSize 42, which
            // overwrites the payload-only value left by the last read.
            readSize = offset - startOffset;
            // result can be null here, either from a nil payload or from an unknown key, even
            // though readSize is always at least the header's length. A caller therefore cannot
            // use readSize to tell a skipped value from an absent one.
            return result;
        }
    }
}
