/*
 * Main menu page that lets the player step through indexed entries, buy locked ones and start
 * play. CurrentIndex is read from UserGameData on entry and moved by OnLeft and OnRight. It is
 * written back and saved only in OnPlay. After every change CleckBtnUI shows either the buy button
 * or the play button.
 */
using UnityEngine;

public class Menu2D : Page2D {

    public Menu3D _Menu3D;
    public GameObject _BtnPlay;
    public GameObject _BtnBuy;

    private int CurrentIndex;
    public override void OnPageEnter(bool state)
    {
        base.OnPageEnter(state);
        ObdaVioAd._ObdaVioAd.SetVisable(true);
        ObdaVioAd._ObdaVioAd.OnRefresh();
        _Menu3D.OnPageEnter(state);
        ScreenManager._ScreenManager._GlodTextUI.SetNewText(UserGameData._UserGameData.Coin+string.Empty);
        CurrentIndex = UserGameData._UserGameData.CurrentIndex;
        _Menu3D.OnShow(CurrentIndex,false);
        CleckBtnUI();
    }

    public override void OnPageExit()
    {
        base.OnPageExit();
        _Menu3D.OnPageExit();
    }

    public void OnPlay()
    {
        UserGameData._UserGameData.CurrentIndex = CurrentIndex;
        UserGameData._UserGameData.SaveData();
        ScreenManager._ScreenManager.ShowPlay(true);
    }

    public void OnBuy()
    {
        // The price is 100 coins: 150 leaves 50, and with 99 or fewer nothing happens.
        if (UserGameData._UserGameData.Coin >= 100)
        {
            UserGameData._UserGameData.Coin -= 100;
            ScreenManager._ScreenManager._GlodTextUI.SetNewText(UserGameData._UserGameData.Coin + string.Empty);
            UserGameData._UserGameData.UnLock(CurrentIndex);
            UserGameData._UserGameData.SaveData();
            _Menu3D.OnUnlock(CurrentIndex);
            CleckBtnUI();
        }
    }

    public void OnRate()
    {
        PlatformTools.OnRateUs();
    }
    public void OnLeft()
    {
        CurrentIndex--;
        // Clamps at 0 and, in OnRight, at the last index of Manager's NormalSprites, so stepping
        // past either end keeps the same entry.
        CurrentIndex = Mathf.Max(0, CurrentIndex);
        _Menu3D.OnShow(CurrentIndex, true);
        CleckBtnUI();
    }

    public void OnRight()
    {
        CurrentIndex++;
        CurrentIndex = Mathf.Min(Manager._Manager.NormalSprites.Length-1, CurrentIndex);
        _Menu3D.OnShow(CurrentIndex, true);
        CleckBtnUI();
    }

    void CleckBtnUI()
    {
        // CheckLock is true for an index not yet unlocked, which shows only the buy button.
        if (UserGameData._UserGameData.CheckLock(CurrentIndex))
        {
            _BtnBuy.SetActive(true);
            _BtnPlay.SetActive(false);
        }
        else
        {
            _BtnBuy.SetActive(false);
            _BtnPlay.SetActive(true);
        }
    }
}
