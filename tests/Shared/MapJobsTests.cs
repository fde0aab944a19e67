using System;
using System.Collections.Generic;
using Game.GlobalMode.Behaviour.Controllers;
using SA.Shared.Logic.Modules.UserLogic;
using SA.Shared.Logic.Storable.UserLogic;
using UI.NScreens;
using Xunit;

namespace Tests.Shared
{
    /// <summary>
    /// The galaxy map's own rules: the quads that a moved view asks for, and the fleet presets of the send fleet screen.
    /// </summary>
    [Collection("Shared logic")]
    public class MapJobsTests
    {
        /// <summary>
        /// As the view moves, the map asks only for the quads that it has not loaded in the last two minutes, in the
        /// view's order; quads seen again after that are asked for again.
        /// </summary>
        [Fact]
        public void AMovedViewAsksOnlyForTheQuadsItHasNotLoaded()
        {
            using var timelines = new TestTimelines();
            var cache = new QuadAddressesCache(TimeSpan.FromMinutes(2));
            cache.Add(new[] { new byte[] { 0, 1 }, new byte[] { 0, 2 } });

            var moved = cache.FilterNew(new[] { new byte[] { 0, 2 }, new byte[] { 0, 3 }, new byte[] { 1, 0 } });
            Assert.Equal(new[] { new byte[] { 0, 3 }, new byte[] { 1, 0 } }, moved);

            var stale = new QuadAddressesCache(TimeSpan.Zero);
            stale.Add(new[] { new byte[] { 0, 1 } });
            Assert.Single(stale.FilterNew(new[] { new byte[] { 0, 1 } }));
        }

        /// <summary>
        /// A fleet preset applies only while the planet holds each of its units in the preset's number; a unit it
        /// holds none of is skipped, and a preset of no units is empty.
        /// </summary>
        [Fact]
        public void APresetAppliesOnlyWhileTheFleetHoldsItsUnits()
        {
            var slot = new PresetSlot(new UnitPresetSlot
            {
                Id = 1,
                UnitPresets = new Dictionary<string, uint> { ["Fighter"] = 3, ["Cruiser"] = 0 },
            });
            var fleet = new List<UnitInfo> { new UnitInfo { Id = "Fighter", Count = 5 } };

            Assert.False(slot.Empty);
            Assert.True(slot.CanApply(fleet));
            fleet[0].Count = 2;
            Assert.False(slot.CanApply(fleet));
            Assert.False(slot.CanApply(new List<UnitInfo>()));
            Assert.True(new PresetSlot(new UnitPresetSlot { Id = 2, UnitPresets = new Dictionary<string, uint> { ["Fighter"] = 0 } }).Empty);
        }
    }
}
