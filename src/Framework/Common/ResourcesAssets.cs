// Missing from the first commit: an asset in Resources that holds a set of sprites (hero icons, skill icons, maps, towers...).
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 图片资源集合
/// </summary>
public class ResourcesAssets : ScriptableObject
{
    public List<Sprite> Sprites = new List<Sprite>();
}
