/*
 * Holds one ad entry parsed from JSON by JsonUtility. Its width serves as the pick weight in the
 * ad rotation, and the downloaded texture sits in a private field outside serialization.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 广告数据
/// </summary>
[Serializable]public class AdData
{   
    //跳转地址
    public string storeHttp;
    //图片名字
	public string image;
    //游戏KEY
	public string gameKey;
    //权重
    public int width;

    private Texture2D _image;

    public Texture2D GetImage()
    {
        return _image;
    }
    public void SetImage(Texture2D img)
    {
        _image = img;
    }

    public void Click()
    {
        Application.OpenURL(storeHttp);
    }
}

[Serializable] public class AdDataArray
{
    public List<AdData> Ads;
}
