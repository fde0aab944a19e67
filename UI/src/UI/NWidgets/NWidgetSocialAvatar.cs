using Client.Helpers;
using Core;
using UnityEngine;

/// <summary>
/// A player's avatar picture in a rank (league) frame. The picture is loaded from the avatar URL through the
/// application's AvatarLoader; an empty URL, or a default request (NPCs), shows the default picture. The frame sprite
/// is named after the league ("Blue", "Silver", ...), with the thin-frame prefix when UseThinFrame is set.
/// In the global namespace like the loose widgets that use it (NWidgetUserInfo).
/// </summary>
public class NWidgetSocialAvatar : MonoBehaviour
{
    [SerializeField] private UITexture _avatarTexture;
    [SerializeField] private Texture _defaultTexture;
    [SerializeField] private Texture _npcTexture;
    [SerializeField] private UISprite _rankFrame;
    [SerializeField] private string _frameSpritePrefix = "avatar_frame_";
    [SerializeField] private string _thinFrameSpritePrefix = "avatar_frame_thin_";

    private string _requestedUrl;
    private string _rank = "Blue";
    private bool _useThinFrame;

    /// <summary>
    /// True while a loaded picture (not the default one) is shown.
    /// </summary>
    public bool HasAvatar { get; private set; }

    public bool UseThinFrame
    {
        get { return _useThinFrame; }
        set
        {
            _useThinFrame = value;
            RefreshFrame();
        }
    }

    /// <summary>
    /// Loads the picture at url; width and height are the size it is shown at. With useDefault (or no url) the
    /// default picture is shown instead. A picture that arrives after another url was set is dropped.
    /// </summary>
    public void SetTexture(string url, int width = 50, int height = 50, bool useDefault = false)
    {
        if (useDefault || string.IsNullOrEmpty(url))
        {
            ResetToDefault(useDefault);
            return;
        }

        if (url == _requestedUrl && HasAvatar)
        {
            return;
        }

        ResetToDefault(false);
        _requestedUrl = url;

        if (_avatarTexture != null && width > 0 && height > 0)
        {
            _avatarTexture.width = width;
            _avatarTexture.height = height;
        }

        MainApplication.Instance.AvatarLoader.GetAvatar(url, texture =>
        {
            if (this == null || _requestedUrl != url || texture == null)
            {
                return;
            }

            if (_avatarTexture != null)
            {
                _avatarTexture.mainTexture = texture;
            }

            HasAvatar = true;
        });
    }

    /// <summary>
    /// Shows the default picture; npc picks the NPC picture where one is set.
    /// </summary>
    public void ResetToDefault(bool npc)
    {
        _requestedUrl = null;
        HasAvatar = false;

        if (_avatarTexture != null)
        {
            _avatarTexture.mainTexture = npc && _npcTexture != null ? _npcTexture : _defaultTexture;
        }
    }

    /// <summary>
    /// Frame for the league a player of this power is in.
    /// </summary>
    public void SetRank(long power)
    {
        SetRank(SocialNetworksHelper.GetRank(power));
    }

    /// <summary>
    /// Frame for the named league.
    /// </summary>
    public void SetRank(string leagueName)
    {
        _rank = string.IsNullOrEmpty(leagueName) ? "Blue" : leagueName;
        RefreshFrame();
    }

    private void RefreshFrame()
    {
        if (_rankFrame == null)
        {
            return;
        }

        _rankFrame.spriteName = (_useThinFrame ? _thinFrameSpritePrefix : _frameSpritePrefix) + _rank;
    }
}
