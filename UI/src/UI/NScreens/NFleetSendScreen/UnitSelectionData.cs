/*
 * Holds a unit count together with its share of the available maximum, built from either the share
 * or the count, with the other value derived from it.
 */
using Client.Helpers;
using Core;
using Core.Utilities.Extensions;
using QUATELOR;
using SA.Shared.Logic;
using SA.Shared.Logic.Modules.UserLogic.Flights;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using SA.Shared.Logic.Parameters;
using SA.Shared.Logic.Storable.UserLogic;

namespace UI.NScreens.NFleetSendScreen {
public struct UnitSelectionData {
public UnitSelectionData(int maxCount, double percentage) : this()
{
MaxCount = maxCount;
Percentage = percentage;
// The product is truncated toward zero: max 10 at 0.37 gives 3.7, stored as 3.
Count = (int) (percentage * MaxCount);
}

public UnitSelectionData(int maxCount, int count) : this() {
MaxCount = maxCount;
Count = count;
// The share is rounded up to a whole percent: 1 of 3 gives 33.33, ceiled to 34, so 0.34; a
// MaxCount of 0 yields NaN or infinity from double division.
Percentage = System.Math.Ceiling((double) Count * 100 / MaxCount) / 100;
}

public int MaxCount { get; private set; }
public int Count { get; private set; }
public double Percentage { get; private set; }
}
}
