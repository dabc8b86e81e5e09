/*
 * Static, process-wide map from URL to Texture shared by all callers; GetPicture returns null on a
 * miss, and SetPictire overwrites any existing entry.
 */
using UnityEngine;
using System.Collections.Generic;

public class TextureCache : MonoBehaviour {

    public static Dictionary<string, Texture> textureCache = new Dictionary<string, Texture>();

    public static Texture GetPicture(string url)
    {
        if(textureCache.ContainsKey(url))
        {
            return textureCache[url];
        }
        return null;
    }
    public static void SetPictire(string url, Texture pic)
    {
        textureCache[url] = pic; 
    }
}
