/*
 * Image.Load and RawImage.Load set the sprite or texture from a Resources path at once;
 * LoadAsnyc loads it in the background and sets it when the load is done (if the image still
 * exists).
 */
using System.Collections;
using Beast;
using UnityEngine;
using UnityEngine.UI;

public static class ImageExtension
{
    public static void Load(this Image image, string path)
    {
        image.sprite = Resources.Load<Sprite>(path);
    }

    public static void Load(this RawImage image, string path)
    {
        image.texture = Resources.Load<Texture>(path);
    }

    public static void LoadAsnyc(this Image image, string path)
    {
        UnityMainThread.Instance.StartCoroutine(LoadSprite(image, path));
    }

    public static void LoadAsnyc(this RawImage image, string path)
    {
        UnityMainThread.Instance.StartCoroutine(LoadTexture(image, path));
    }

    static IEnumerator LoadSprite(Image image, string path)
    {
        var request = Resources.LoadAsync<Sprite>(path);
        yield return request;
        if (image != null)
        {
            image.sprite = request.asset as Sprite;
        }
    }

    static IEnumerator LoadTexture(RawImage image, string path)
    {
        var request = Resources.LoadAsync<Texture>(path);
        yield return request;
        if (image != null)
        {
            image.texture = request.asset as Texture;
        }
    }
}
