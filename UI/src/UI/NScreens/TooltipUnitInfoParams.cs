/*
 * Carries the input for TooltipUnitInfo.Setup: unit and stack size, boost and tech fractions that
 * are added to 1 before scaling, and the rapid-fire state, target unit and value.
 */
using UnityEngine;

namespace UI.NScreens
{
    public class TooltipUnitInfoParams
    {
        public string UnitId { get; set; }
        public long Count { get; set; }
        public float AttackBoost { get; set; }
        public float AttackTechBonus { get; set; }
        public float ArmorBoost { get; set; }
        public float ArmorTechBonus { get; set; }

        public EnemyFleetItem.RapidFireState RapidFireState { get; set; }
        public string RapidFireUnitId { get; set; }
        public int RapidFireValue { get; set; }
    }
}
