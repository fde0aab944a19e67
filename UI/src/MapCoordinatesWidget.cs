/*
 * Shows a planet's X and Y coordinates in two labels, activating its own game object when set and
 * deactivating it on Hide.
 */
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using UnityEngine;

public class MapCoordinatesWidget : MonoBehaviour
{
    [SerializeField] private UILabel _xLabel;
    [SerializeField] private UILabel _yLabel;
    
    public void SetCoordinates(PlanetId id)
    {
        // Setting coordinates also makes the widget visible, so no separate show call is needed.
        gameObject.SetActive(true);
        _xLabel.text = "X: " + id.X;
        _yLabel.text = "Y: " + id.Y;
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
