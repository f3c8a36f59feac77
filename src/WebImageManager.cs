using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Loads images from URLs as sprites and keeps each one for the next call with the same URL.
/// </summary>
public class WebImageManager : MonoBehaviour
{
    public static WebImageManager Instance;
    Dictionary<string, Sprite> sprites = new Dictionary<string, Sprite>();

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Calls back with the sprite, or with null when the image cannot be loaded.
    /// </summary>
    public void LoadImage(string url, Action<Sprite> callback)
    {
        Sprite sprite;
        if (sprites.TryGetValue(url, out sprite))
        {
            callback(sprite);
            return;
        }
        StartCoroutine(Load(url, callback));
    }

    IEnumerator Load(string url, Action<Sprite> callback)
    {
        WWW www = new WWW(url);
        yield return www;
        Texture2D texture = string.IsNullOrEmpty(www.error) ? www.texture : null;
        if (texture == null)
        {
            callback(null);
            yield break;
        }
        Sprite sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
        sprites[url] = sprite;
        callback(sprite);
    }
}
