/*
 * Fills an avatar, rank, nickname and corporation line from the current client user, reading every
 * value from GameClient.Instance.User.
 */
using UnityEngine;

public class NWidgetUserInfo : MonoBehaviour
{
    [SerializeField] private NWidgetSocialAvatar _avatar;
    [SerializeField] private UILabel _labelNickname;
    [SerializeField] private UILabel _labelCorporationname;
    [SerializeField] private UITexture _textureCorporationFlag;
    
    public void Activate()
    {
        _avatar.SetTexture(GameClient.Instance.User.AvatarUrl, 50, 50, false);
        _avatar.SetRank(GameClient.Instance.User.Power);
        _labelNickname.text = GameClient.Instance.User.Name;
        // Inside a corporation, the label gets the corporation name and tag in one formatted
        // string. Outside one, it is emptied. The flag texture, when wired, is cleared in both
        // cases.
        if (GameClient.Instance.User.Corporations.InCorporation)
        {
            _labelCorporationname.text = string.Format("{0}[[i][/i]{1}]",
                GameClient.Instance.User.Corporations.CorporationInfo.Name,
                GameClient.Instance.User.Corporations.CorporationInfo.Tag);
            
            if (_textureCorporationFlag!=null) _textureCorporationFlag.mainTexture = null;
        }
        else
        {
            _labelCorporationname.text = string.Empty;
            if (_textureCorporationFlag != null) _textureCorporationFlag.mainTexture = null;
        }
    }
}
