/*
 * Scrolls the UITexture on the same object by setting its UV x and y to BaseOffset plus Speed
 * times elapsed game time. For example, a speed of 0.1 after 5 seconds adds 0.5, while width and
 * height are unchanged.
 */
using UnityEngine;

public class UITextureScrollOffset : MonoBehaviour
{
    public Vector2 BaseOffset;
    public Vector2 Speed;

    private UITexture _texture;

    private void Start()
    {
        _texture = GetComponent<UITexture>();
    }

    private void LateUpdate()
    {
        var rect = _texture.uvRect;
        rect.x = BaseOffset.x + Speed.x * Time.time;
        rect.y = BaseOffset.y + Speed.y * Time.time;
        _texture.uvRect = rect;
    }
}
