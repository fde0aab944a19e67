/*
 * Getters for one corporation member's power, messenger contact, Mcc level, last online time and
 * avatar URL. The planet id is nullable.
 */
using System;
using SA.Shared.Logic.Modules.World.GalaxyLogic;

namespace SA.Shared.Logic.Modules.World.Corporations
{
    public interface ICorporationMemberDependencyProvider
    {
        long GetPower();
        
        long GetMessengerContact();
        
        PlanetId? GetPlanetId();
        
        int GetMccLevel();

        DateTime GetLastOnline();
        
        string GetAvatarUrl();
    }
}
