using System;
using UnityEngine;

/// <summary>
/// Reads an area of the screen into a texture and hands it to the callback.
/// </summary>
public class TakePhoto : Singleton<TakePhoto>
{
    public void Shoot(int _x, int _y, int _width, int _height, Action<Texture2D> _callback)
    {
        Texture2D texture = new Texture2D(_width, _height);
        texture.ReadPixels(new Rect(_x, _y, _width, _height), 0, 0);
        texture.Apply();
        _callback(texture);
    }

    /// <summary>
    /// Shoots the screen area of the rect, whose position counts from the screen centre.
    /// </summary>
    public void Shoot(RectTransform _rect, Camera _camera, Action<Texture2D> _callback)
    {
        Vector3 pos = _rect.position;
        Vector2 size = _rect.sizeDelta;
        Shoot((int)(Screen.width / 2 + pos.x - size.x / 2), (int)(Screen.height / 2 + pos.y - size.y / 2), (int)size.x, (int)size.y, _callback);
    }
}
