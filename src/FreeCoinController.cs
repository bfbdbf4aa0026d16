/*
 * Offers a daily 500-coin reward for clicking the rotating ad. The panel appears once an ad has
 * loaded and stays up while the ad is visible. A click grants the coins, stores today's date and
 * unhooks the ad callbacks.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class FreeCoinController : MonoBehaviour
{
    public GameObject Panel;
    bool needShow; 
    void Start()
    {
        var _year = PlayerPrefs.GetInt("_LastFreeCoinYear", 1970);
        var _Month = PlayerPrefs.GetInt("_LastFreeCoinMonth", 1);
        var _day = PlayerPrefs.GetInt("_LastFreeCoinDay", 1);
        // The stored date is midnight of the last claim day, and the 1970 default makes a first
        // run eligible; a claim becomes a full day old at the next midnight.
        var _late = (DateTime.Now - new DateTime(_year, _Month, _day)).TotalDays;

        if (_late < 1)
        {
            DestroyObject(gameObject);
            return;
        }

        if (ObdaVioAd._ObdaVioAd == null)
        {
            DestroyObject(gameObject);
            return;
        }

        //刷新完成之后在显示，显示完成之后在显示
        ObdaVioAd._ObdaVioAd.SetCallRefreshedAction(() =>
        {
            needShow = true;
            Panel.SetActive(true);
        });

        ObdaVioAd._ObdaVioAd.SetCallClickAction(() => {

            // Both callbacks are cleared first so the ad no longer calls into this object once it
            // is destroyed.
            ObdaVioAd._ObdaVioAd.SetCallRefreshedAction(null);
            ObdaVioAd._ObdaVioAd.SetCallClickAction(null);

            DestroyObject(gameObject);
            UserGameData._UserGameData.Coin += 500;
            ScreenManager._ScreenManager._GlodTextUI.SetNewText(UserGameData._UserGameData.Coin + string.Empty);

            PlayerPrefs.SetInt("_LastFreeCoinYear", DateTime.Now.Year);
            PlayerPrefs.SetInt("_LastFreeCoinMonth", DateTime.Now.Month);
            PlayerPrefs.SetInt("_LastFreeCoinDay", DateTime.Now.Day);
            PlayerPrefs.Save();

            UserGameData._UserGameData.SaveData();
        });
    }

    void Update()
    {
        Panel.SetActive(needShow && ObdaVioAd._ObdaVioAd.GetVisable());    
    }
}
