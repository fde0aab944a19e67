/*
 * Carries the planet to point at, the border segments the pointer line is clipped against, and the
 * corners of the two nested rectangles that drive visibility and fading.
 */
using QUATELOR.Common.BaseMVVM;
using QUATELOR.Common.Helpers.Geometry;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using UnityEngine;

namespace UI.NScreens.NGlobalMapScreen.Widgets
{
    public class MapEntityPointerViewParams : ViewParamsBase
    {
        public PlanetId PlanetId;
        /// <summary>
        /// These are read on every intersection, while the corner arrays are read only at
        /// activation and later replaced by Refresh arguments.
        /// </summary>
        public LineEquation[] BorderLines;

        public Vector3[] InvisibilityRectCorners;
        public Vector3[] VisibilityRectCorners;

        public MapEntityPointerViewParams(
            PlanetId planetId,
            LineEquation[] borderLines,
            Vector3[] invisibilityRectCorners,
            Vector3[] visibilityRectCorners)
        {
            PlanetId = planetId;
            BorderLines = borderLines;
            InvisibilityRectCorners = invisibilityRectCorners;
            VisibilityRectCorners = visibilityRectCorners;
        }
    }
}
