/*
 * Runs the cross-promotion ad banner. Awake registers a shared instance and downloads the ad list,
 * and DownloadJson parses it with a stored copy as fallback. OnRefresh picks an ad by weight and
 * loads its picture from the local cache or the server. Assigning _AdData then rebuilds the banner
 * sprite, size and click handler and fires the refreshed callback. With AutoRef on, the picture
 * rotates every AdRefTime seconds while the banner is visible.
 */
using System;
using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class ObdaVioAd : MonoBehaviour
{
    const string http = "http://promo-storage.example/Tuijian%2Fpeizhi%2F";
    const string imgHttp = "http://promo-storage.example/Tuijian%2Ftupian%2F";
    const string ObdaVioAd_File = "_ObdaVioAd_AdData";

    public static bool AutoRef;
    public static float AdRefTime;
    public Image _img;
    public Button _adButton;
    public GameObject VisableObject;

    float gameTime;
    Sprite _adSprite;

    public static string GameKey = string.Empty;

    string imgPath = string.Empty;
    /// <summary>
    /// Static, so the parsed list is shared by every instance and outlives it.
    /// </summary>
    static AdDataArray _AdDataArray;

    /// <summary>
    /// Setting this property is what shows an ad; both image loaders end by assigning it.
    /// </summary>
    AdData _AdData
    {
        get { return _adData; }
        set
        {
            _adData = value;
            OnRefreshed(value);
        }
    }

    /// <summary>
    /// Set in Awake, so the most recently awakened instance is the one other scripts reach.
    /// </summary>
    public static ObdaVioAd _ObdaVioAd { get; private set; }

    void Awake()
    {
        _ObdaVioAd = this;

        // Cache folder errors are swallowed so the list download still starts.
        try
        {
            imgPath = Application.persistentDataPath + "/ImageCache/";
            if (!Directory.Exists(imgPath))
                Directory.CreateDirectory(imgPath);
        }
        catch (Exception)
        {
        }
        var url = http + "recommd_Android.json";
        print(url);
        StartCoroutine(DownloadJson(url)); 
    }

    void Update()
    {
        // The timer runs only while the banner is shown, and OnRefresh resets it to zero.
        if (AutoRef && VisableObject.activeSelf)
        {
            gameTime += Time.deltaTime;
            if (gameTime > AdRefTime)
            {
                OnRefresh();
            }
        }
    }

    public IEnumerator DownloadJson(string surl)
    {
        WWW _www = new WWW(surl);
        yield return _www;
        print(_www.text);
        // An empty reply leaves the list unchanged and starts no refresh.
        if (!string.IsNullOrEmpty(_www.text))
        {   
            try
            {
                _AdDataArray = JsonUtility.FromJson<AdDataArray>(_www.text);
                // Removes the first entry whose key matches this game, so the game does not show
                // its own ad.
                var _self = _AdDataArray.Ads.Find(e => e.gameKey == GameKey);
                _AdDataArray.Ads.Remove(_self);

                // Only a reply that parses is stored; when parsing throws, the last stored reply
                // is used instead.
                PlayerPrefs.SetString(ObdaVioAd_File, _www.text);
                PlayerPrefs.Save();
            }
            catch (Exception)
            {
                var text = PlayerPrefs.GetString(ObdaVioAd_File);
                _AdDataArray = JsonUtility.FromJson<AdDataArray>(text);
            }
            if (AutoRef) OnRefresh();
        }
    }


    public IEnumerator DownloadImage(AdData data)
    {
        WWW _www = new WWW(imgHttp + data.image);
        yield return _www;
        var _texture = _www.texture;
        data.SetImage(_texture);
        _AdData = data;

        // The picture is written to disk only when its name resolves inside the cache folder.
        if (IsInImageCache(data.image))
        {
            var pngData = _texture.EncodeToPNG();
            File.WriteAllBytes(imgPath + data.image, pngData);
        }
    }

    /// <summary>
    /// Checks that the cache folder joined with the name still resolves to a path strictly inside
    /// that folder; empty input or a path error gives false.
    /// </summary>
    private bool IsInImageCache(string name)
    {
        if (string.IsNullOrEmpty(name) || string.IsNullOrEmpty(imgPath))
            return false;
        try
        {
            var basePath = Path.GetFullPath(imgPath);
            var fullPath = Path.GetFullPath(imgPath + name);
            return fullPath.StartsWith(basePath, StringComparison.Ordinal) && fullPath.Length > basePath.Length;
        }
        catch (Exception)
        {
            return false;
        }
    }

    IEnumerator LoadLocalImage(AdData data)
    {
        // Reads the cached PNG through WWW with a file URL and shows it the same way as a
        // download.
        WWW _www = new WWW("file:///" +  imgPath + data.image);
        yield return _www;
        var _texture = _www.texture;
        data.SetImage(_texture);
        _AdData = data;
    }

    public bool GetVisable()
    {
        return VisableObject.activeSelf;
    }

    public void SetVisable(bool visable)
    {
        VisableObject.SetActive(visable);
    }

    /// <summary>
    /// 更新图片
    /// </summary>
    public void OnRefresh()
    {
        // No list, or an empty one, leaves the banner untouched.
        if (_AdDataArray == null || _AdDataArray.Ads.Count <= 0)
        {
            return;
        }
        SetVisable(true);
        gameTime = 0;
        int allWight = 0;


        foreach (var item in _AdDataArray.Ads)
        {
            allWight += item.width;
        }
        // Weighted pick: with weights 1, 3 and a draw in 0..3, draw 0 stops at the first ad,
        // 1 to 3 at the second.
        var draw = new System.Random().Next(allWight);

        int index = 0;
        for (; index < _AdDataArray.Ads.Count; index++)
        {
            draw -= _AdDataArray.Ads[index].width;
            if (draw < 0)
            {
                break;
            }
        }

        // Cached pictures load from disk; anything else is fetched from the server and then
        // cached.
        if (IsInImageCache(_AdDataArray.Ads[index].image) && File.Exists(imgPath + _AdDataArray.Ads[index].image))
        {
            StartCoroutine(LoadLocalImage(_AdDataArray.Ads[index]));
        }
        else
        {
            StartCoroutine(DownloadImage(_AdDataArray.Ads[index]));
        }
    }

    private void OnRefreshed(AdData value)
    {
        _adButton.gameObject.SetActive(true);
        // Each ad gets a new picture and sprite; the last ones are released.
        if (_adSprite != null) { Destroy(_adSprite.texture); Destroy(_adSprite); }
        _img.sprite = _adSprite = Sprite.Create(value.GetImage(), new Rect(0, 0, value.GetImage().width, value.GetImage().height), new Vector2(0, 0));
        // Removing old listeners keeps a single click handler, bound to the ad now shown;
        // callClick runs before the store page opens.
        _adButton.onClick.RemoveAllListeners();
        _adButton.onClick.AddListener(() =>
        {
            if (callClick != null) callClick();
            value.Click();
        });
        // The button takes the picture's pixel size.
        _adButton.gameObject.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, value.GetImage().width);
        _adButton.gameObject.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, value.GetImage().height); 
        if (callRefreshed != null)  callRefreshed();
    }

    /// <summary>
    /// Single-slot callbacks: each setter replaces the previous one, and null clears it.
    /// </summary>
    private System.Action callRefreshed;
    private System.Action callClick;
    private AdData _adData;
    private bool isDone = false;

    public void SetCallRefreshedAction(System.Action callRefreshed)
    {
        this.callRefreshed = callRefreshed;
    }

    public void SetCallClickAction(System.Action callClick)
    {
        this.callClick = callClick;
    }
}
