/*
 * Map component for a star system's sun. Init stores the solar info, runs the base setup, tints
 * and rotates the sun visuals from the planet's coordinates, registers the sun with the batch
 * controller, and tilts the object 60 degrees about X. The star colour comes from a System.Random
 * seeded with X+Y, so coordinate pairs with equal sums get the same colour.
 */
using Game.Common.Visual;
using Game.GlobalMode.Behaviour.Controllers;
using Game.GlobalMode.Visual.Batch;
using Game.GlobalMode.Visual.EntityVisuals;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using SA.Shared.Logic.Transferable.MapLogic;
using System;
using UnityEngine;

namespace Game.GlobalMode.Objects.Entities
{
    public class SolarGlobe : MapEntity
    {
        [SerializeField] private SunVisuals _sunVisuals;
        [SerializeField] private BatchDescription _batch;
        public SolarInfo Info { get; private set; }

        public void Init(ModeController controller, PlanetId planetId, SolarInfo solarInfo)
        {
            Info = solarInfo;
            Init(controller, planetId);
        }

        public override void Init(ModeController controller, PlanetId planetId)
        {
            base.Init(controller, planetId);

            _sunVisuals.StarColor = GetColorByPosition(PlanetId.X, PlanetId.Y);
            // The Y rotation is (X+X)*4, which is 8X degrees; X = 5 gives 40.
            _sunVisuals.transform.rotation = Quaternion.Euler(
                0,
                (PlanetId.X + PlanetId.X) * 4,
                0);

            _sunVisuals.Init(controller.ViewportController, controller.SharedCommonMaterialsController);
            _batch.Init(controller.Objects.BatchController);
            _batch.AddToBatch();

            transform.localEulerAngles = new Vector3(60, 0, 0);
        }

        public static Color GetColorByPosition(Int16 X, Int16 Y)
        {
            // Seeding with X+Y means (3,5) and (5,3) draw the same sequence and therefore the same
            // colour.
            var random = new System.Random(X+Y);
            float hue = RandomRange(0, 1, random);
            float saturation = RandomRange(0.33f, 1, random);
            float brightness = RandomRange(0.4f, 0.5f, random);
            float alpha = RandomRange(0.15f,  0.6f, random);
            // Any alpha above 0.4 darkens the star by the excess: alpha 0.6 lowers brightness by
            // 0.2, taking 0.45 to 0.25, while an alpha at or below 0.4 leaves brightness
            // unchanged.
            brightness = brightness - Mathf.Clamp01(alpha-0.4f);
            var color = new HSBColor (hue, saturation, brightness, alpha);
            return color.ToColor ();
        }

        private static float RandomRange(float min, float max, System.Random random)
        {
          // NextDouble lies in [0,1), so the result lies in [min, max).
          return min + ((float) random.NextDouble () * (max - min));
        }
    }
}
