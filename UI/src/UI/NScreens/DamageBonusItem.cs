/*
 * Extends the rapid-fire list item so that its bottom label is tinted with one of two inspector
 * colors, picked by whether the entry is a bonus or a weakness.
 */
using SA.Shared.Logic.Parameters.GameParameters;
using UI.NScreens.NFleetConstructionScreen.Items;
using UnityEngine;


namespace UI.NScreens
{
    public class DamageBonusItem : NFleetRapidFireItem
    {
        #region Private members

        [SerializeField] private Color _bonusColor;
        [SerializeField] private Color _weaknessColor;

        #endregion

        #region Public methods

        public void Init(UnitParams.RapidFire rapidFireParams, bool isBonus)
        {
            Init(rapidFireParams);
            _labelBottom.color = isBonus ? _bonusColor : _weaknessColor;
        }

        #endregion
    }
}
