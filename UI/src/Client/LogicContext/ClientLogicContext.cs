/*
 * Fills every service slot of the shared logic context with client-side implementations when
 * constructed, so shared logic raises warnings and events through objects the client UI can
 * observe. Only the corporation member info provider comes from the caller.
 */
using SA.Shared.Client.Context;
using SA.Shared.Logic.Modules.UserLogic;
using SA.Shared.Logic.Modules.UserLogic.Context;
using SA.Shared.Logic.Modules.World.Corporations;

namespace Client.LogicContext
{
    public class ClientLogicContext : BaseLogicContext
    {
        #region Warnings
        public Warnings.EventWarnings EventWarnings;
        public Warnings.ClientUserWarnings ClientUserWarnings;
        #endregion

        public ClientLogicContext(ICorporationMemberInfoProvider memberInfoProvider)
    	{
    	    EventWarnings = new Warnings.EventWarnings();
    	    
    	    // Events        
    	    RadarRangeProvider = new ClientRadarRangeProvider();
    	    MissionHandler = new ClientMissionHandler();

    	    // Warnings
    	    LocalMapWarnings = new Warnings.ClientLocalMapWarnings();
    	    GlobalMapWarnings = new Warnings.ClientGlobalMapWarnings();
    	    ShopWarnings = new Warnings.ClientShopWarnings();
    	    BuffWarnings = new Warnings.ClientBuffWarnings();
    	    IncomingFlightsWarnings = new BaseAttackWarnings();
    	    ClientUserWarnings = new Warnings.ClientUserWarnings();
    	    // The base UserWarnings slot holds the same object as ClientUserWarnings, so client
    	    // code keeps typed access to what shared logic raises.
    	    UserWarnings = ClientUserWarnings;

    	    var corpWarn = new Warnings.ClientCorporationWarnings();
    	    CorporationWarnings = corpWarn;
    	    // One instance fills both the warnings and the raiser slot, so whatever logic raises
    	    // through the raiser reaches listeners on the warnings side; the same pairing repeats
    	    // below.
    	    CorporationWarningRaiser = corpWarn;

    	    var corpManagement = new BaseCorporationManagementWarnings();
    	    CorporationManagementWarnings = corpManagement;
    	    CorporationManagementWarningRaiser = corpManagement;

    	    var corpEvents = new BaseUserStateChangeEvents();
    	    UserStateChangeEvents = corpEvents;
    	    UserStateChangeEventRaiser = corpEvents;

    	    CorporationMemberInfoProvider = memberInfoProvider;
    	}
    }
}
