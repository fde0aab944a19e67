/*
 * Draws a building's level badge in one of two modes chosen by Setup. When level is 0 it shows
 * either a lock or a build icon and hides the number. Any other level shows the number with no
 * icon. Colours come from the inspector fields, with the ready-to-upgrade set replacing the
 * default set wherever isReadyToUpgrade is true.
 */
using UnityEngine;

public class BuildingLevelWidget : MonoBehaviour
{
    [Header("Default")]
    [SerializeField]
    private Color _defaultColor;
	[SerializeField]
	private Color _defaultBuildIconColor;
	[SerializeField]
    private Color _defaultBottomColor;
    [SerializeField]
    private Color _defaultEffectColor;

    [Header("Ready to upgrade")]
    [SerializeField]
    private Color _readyToUpgradeColor;
	[SerializeField]
    private Color _readyToBuildIconColor;
	[SerializeField]
    private Color _readyToUpgradeBottomColor;
    [SerializeField]
    private Color _readyToUpgradeEffectColor;

    [Header("Locked")]
    [SerializeField]
    private Color _lockedColor;

    [Header("Links")]
    [SerializeField]
    private UISprite _lockedSprite;
	[SerializeField]
	private UISprite _readyToBuildSprite;
    [SerializeField]
    private UISprite _levelSprite;
    [SerializeField]
    private UILabel _levelLabel;

	private UIWidget _widget;
	private UIWidget Widget => _widget ?? (_widget = GetComponent<UIWidget>());

	public void Setup(
		int level,
		int maxLevel,
		bool isBoosted,
		bool isReadyToUpgrade,
		bool isNotLockedFunctionality)
	{
        if(level == 0)
        {
            // A level-0 building whose maxLevel is also 0 counts as locked even when the caller
            // passes true. For example, level 0, maxLevel 0 and true gives false, so the lock is
            // shown.
            isNotLockedFunctionality = level != maxLevel && isNotLockedFunctionality;

            // Both alpha and active state are set, so the lock is hidden or shown consistently
            // whichever one other code checks.
            this._lockedSprite.alpha = isNotLockedFunctionality ? 0 : 1;
            this._lockedSprite.cachedGameObject.SetActive(!isNotLockedFunctionality);

            if(isNotLockedFunctionality)
            {
	            // The build icon is tinted by readiness, and the lock is inactive in this branch.
	            this._readyToBuildSprite.color = isReadyToUpgrade ? _readyToBuildIconColor : _defaultBuildIconColor;
	            this._readyToBuildSprite.cachedGameObject.SetActive(true); 
            }
			else
			{
				this._readyToBuildSprite.alpha = 0;
				this._readyToBuildSprite.cachedGameObject.SetActive(false);
			}

            // A level-0 badge never shows a number.
            this._levelLabel.alpha = 0;
            this._levelLabel.cachedGameObject.SetActive(false);

            // There are three outcomes: the ready colour or the default colour when unlocked, and
            // the locked colour otherwise.
            this._levelSprite.color = 
                isNotLockedFunctionality ? 
                    isReadyToUpgrade ? this._readyToUpgradeColor : this._defaultColor
                    :
                    this._lockedColor;
        }
        else
        {
            // Runs for any nonzero level and shows the numeric label.
            this._levelLabel.alpha = 1;
            this._levelLabel.cachedGameObject.SetActive(true);

            // The lock and build sprites are only made transparent here, and their active state is
            // left unchanged.
            this._lockedSprite.alpha = 0;
            this._readyToBuildSprite.alpha = 0;

            this._levelSprite.color = isReadyToUpgrade ? this._readyToUpgradeColor : this._defaultColor;

            // The label's gradient bottom and effect colour follow the same readiness flag as the
            // sprite colour.
            this._levelLabel.gradientBottom = isReadyToUpgrade ? this._readyToUpgradeBottomColor : this._defaultBottomColor;
            this._levelLabel.effectColor = isReadyToUpgrade ? this._readyToUpgradeEffectColor : this._defaultEffectColor;

			this._levelLabel.text = $"{level}";
        }
	}
}
