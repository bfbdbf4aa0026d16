/*
 * Creates the ad prefab once per run, keeps it across scene loads and passes it these settings;
 * every copy of this object then destroys itself.
 */
using System;
using UnityEngine;

public class AdInit : MonoBehaviour
{
    public UnityEngine.Object _Ad;
    public bool AutoRef;
    public float AdRefTime;
    public string GameKey;


    static bool _first = true;

    void Awake()
    {
        if (_first)
        {
            var g = (GameObject)Instantiate(_Ad);
            DontDestroyOnLoad(g);
            // These are set after Instantiate but still in time, because the download coroutine
            // reads them only after its request finishes.
            ObdaVioAd.GameKey = GameKey;
            ObdaVioAd.AdRefTime = AdRefTime;
            ObdaVioAd.AutoRef = AutoRef;
            _first = false;
        }
        DestroyObject(gameObject);
    }

    // Update is called once per frame
    void Update()
    {

    }
}
