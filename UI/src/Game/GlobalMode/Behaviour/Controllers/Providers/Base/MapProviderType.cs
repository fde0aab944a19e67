/*
 * Identifies kinds of map provider, grouped into flights, zoom and matchmaking, mesh visibility,
 * labels, solar loading and battles; None is 0.
 */
namespace Game.GlobalMode.Behaviour.Controllers.Providers.Base
{
    public enum MapProviderType
    {
        None,
        
        FlightsFull,
        FlightsFullLimited,
        FlightsOwnAllies,

        MaxZoom,
        Matchmaking,

        SolarsMeshesVisible,
        EntitiesMeshesVisible,
        
        LabelVisibilityToggler,
        LabelsFull,
        LabelsNoFull,

        SolarLoad,
        NpcsMeshesVisible,

        FlightsBattlesVisible
    }
}
