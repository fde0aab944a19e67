/*
 * Flight with no data beyond FlightInfo. It is union case 0 in both FlightInfoBase and FlightInfo.
 */
using MessagePack;

namespace SA.Shared.Logic.Storable.UserLogic {
    [MessagePackObject]
    public class PlainFlightInfo : FlightInfo {
        public PlainFlightInfo() {
        }
    }
}
