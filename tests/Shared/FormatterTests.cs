/*
 * Round-trips data through the MessagePack layer and checks that nothing is lost on the way. Two
 * tests drive a quest action-params formatter directly, writing into a byte array and reading back
 * from offset 0, and they compare the bytes written with the bytes read. The other two send a
 * whole client command and a login reports message through SharedProtocol's serialize and
 * deserialize extensions. Those two check that a polymorphic member still comes back as its
 * concrete type.
 */
using System;
using System.Collections.Generic;
using MessagePack;
using MessagePack.Formatters.SA.Shared.Logic.Modules.UserLogic.Quests.ActionParams;
using MessagePack.Resolvers;
using SA.Shared;
using SA.Shared.Logic.Commands;
using SA.Shared.Logic.Modules.UserLogic.Flights;
using SA.Shared.Logic.Modules.UserLogic.Quests.ActionParams;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using SA.Shared.Logic.Storable.Reports.Flight.Warning;
using SA.Shared.Logic.Storable.UserLogic;
using SA.Shared.Protocol;
using Xunit;

namespace Tests.Shared
{
    public class FormatterTests
    {
        [Fact]
        public void IdQntActionParamsRoundTripsAndKeepsBothKeys()
        {
            // The formatter is built directly and given StandardResolver, so this test covers only
            // its own encoding and not any registration done by SharedProtocol.Init.
            var formatter = new IdQntActionParamsFormatter();
            // The buffer is passed by ref, so Serialize may replace it if it is too small; 16
            // bytes is already more than the 5 this value needs.
            byte[] bytes = new byte[16];
            int written = formatter.Serialize(ref bytes, 0, new IdQntActionParams { TargetId = "x", Quantity = 200 }, StandardResolver.Instance);
            // Five bytes fit the MessagePack layout of a two-element array: a one-byte array
            // header, two bytes for the fixstr "x", and two bytes for 200, which is above the
            // positive fixint range of 0–127 and so needs a uint8 prefix.
            Assert.Equal(5, written);

            var back = formatter.Deserialize(bytes, 0, StandardResolver.Instance, out int read);
            // The read count must equal the written count, or a reader that continues after this
            // value would start at the wrong offset.
            Assert.Equal(written, read);
            Assert.Equal("x", back.TargetId);
            Assert.Equal(200, back.Quantity);
        }

        [Fact]
        public void IdQntActionParamsReadsNilAsNull()
        {
            var formatter = new IdQntActionParamsFormatter();
            byte[] bytes = new byte[1];
            // A null value is written as the single MessagePack nil byte.
            Assert.Equal(1, formatter.Serialize(ref bytes, 0, null, StandardResolver.Instance));
            // Reading that nil byte back gives null rather than an object with empty fields, and
            // it still reports that one byte was consumed.
            Assert.Null(formatter.Deserialize(bytes, 0, StandardResolver.Instance, out int read));
            Assert.Equal(1, read);
        }
    
        [Fact]
        public void ACommandCrossesTheWireAsTheClientSendsIt()
        {
            // Init runs before any protocol message is serialized, here and in the reports test.
            SharedProtocol.Init();
            var start = new DateTime(2026, 1, 2, 3, 4, 5, DateTimeKind.Utc);
            var sent = new SendFleetFlightCmd
            {
                Units = new List<UnitInfo> { new UnitInfo { Id = "Fighter", Count = 4 } },
                TargetPlanet = new PlanetId(20, 10), SpeedFactor = 0.5f, TimeStart = start,
                Mission = FlightMissionType.Attack, Resources = new Resources { Metal = 7 },
            };

            var bytes = new ClientToGameProtocol.ExecuteCommand { Command = sent }.MessagePackSerialize();
            // Command is declared with a wider type than SendFleetFlightCmd, so IsType checks that
            // the concrete command type survives the trip and does not come back as its base type.
            var received = Assert.IsType<SendFleetFlightCmd>(bytes.MessagePackDeserialize<ClientToGameProtocol.ExecuteCommand>().Command);

            Assert.Equal("Fighter", Assert.Single(received.Units).Id);
            Assert.Equal(4, received.Units[0].Count);
            // PlanetId is compared with Equal, so its equality decides whether both coordinates
            // survived.
            Assert.Equal(sent.TargetPlanet, received.TargetPlanet);
            Assert.Equal(0.5f, received.SpeedFactor);
            Assert.Equal(start, received.TimeStart);
            Assert.Equal(FlightMissionType.Attack, received.Mission);
            Assert.Equal(7, received.Resources.Metal);
        }

        [Fact]
        public void OfflineReportsCrossTheWireAtLogin()
        {
            SharedProtocol.Init();
            // Reports is filled with a WarningReport. The assertion below checks both the concrete
            // report type and its Id, so the element is checked through its subtype and not only
            // as a base report.
            var bytes = new SA.Shared.Protocol.GameToClientProtocol.OfflineReportsCommand { Reports = new[] { new WarningReport { Id = 3 } } }.MessagePackSerialize();
            var received = bytes.MessagePackDeserialize<SA.Shared.Protocol.GameToClientProtocol.OfflineReportsCommand>();

            Assert.Equal(3, Assert.IsType<WarningReport>(Assert.Single(received.Reports)).Id);
        }
    }
}
