using System.Collections.Generic;
using SA.Shared.Logic.Parameters.GameParameters;
using UI.NScreens.NMccScreen.Model;
using UnityEngine;

namespace UI.NScreens.NMccScreen.Widgets
{
    /// <summary>
    /// Spreads a list of boost infos over four fixed slots (armor, damage, fuel and speed) by boost
    /// type. It can also dim the whole panel when no boost is present. HideFx turns off the
    /// particles of all four slots.
    /// </summary>
    public class FlightBoostsWidget : MonoBehaviour
    {
        [SerializeField]
        private FlightBoostItem _armor;

        [SerializeField]
        private FlightBoostItem _damage;

        [SerializeField]
        private FlightBoostItem _fuel;

        [SerializeField]
        private FlightBoostItem _speed;

        [SerializeField]
        private UIWidget _content;

        [SerializeField]
        private bool _transparentIfNoBoosts;
        
        public void Setup(IEnumerable<IBoostInfo> boostInfos)
        {
            IBoostInfo armorInfo = null;
            IBoostInfo damageInfo = null;
            IBoostInfo fuelInfo = null;
            IBoostInfo speedInfo = null;
            // Other boost types are ignored. If a type appears twice, the later info replaces the
            // earlier one.
            foreach (var info in boostInfos)
            {
                switch (info.Type)
                {
                    case BoostTypes.HpBoost:
                        armorInfo = info;
                        break;
                    case BoostTypes.DamageBoost:
                        damageInfo = info;
                        break;
                    case BoostTypes.FuelDiscount:
                        fuelInfo = info;
                        break;
                    case BoostTypes.SpeedUpUnits:
                        speedInfo = info;
                        break;
                }
            }

            // Every slot is set up even when its info is null, so it switches to its inactive look
            // rather than keeping old data.
            _armor.Setup(armorInfo, BoostTypes.HpBoost);
            _damage.Setup(damageInfo, BoostTypes.DamageBoost);
			_fuel.Setup(fuelInfo, BoostTypes.FuelDiscount);
			_speed.Setup(speedInfo, BoostTypes.SpeedUpUnits);

            // Dimming applies only when it is enabled in the inspector and a content widget is
            // assigned. No boosts gives alpha 0.5, and any boost gives 1.0.
            if (_transparentIfNoBoosts && _content != null)
            {
                bool noBoosts = armorInfo == null && damageInfo == null && fuelInfo == null && speedInfo == null;
                _content.alpha = noBoosts ? 0.5f : 1.0f;
            }
        }

        public void HideFx()
        {
            _armor.ToggleFx(false);
            _damage.ToggleFx(false);
            _fuel.ToggleFx(false);
            _speed.ToggleFx(false);
        }
    }
}
