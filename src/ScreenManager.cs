/*
 * Switches between four pages: each Show method enters one page and exits the other three, so only
 * the chosen page stays active, and the state flag goes to the entered page. The static
 * _ScreenManager gives other scripts access to the pages and the shared coin text.
 */
using UnityEngine;

public class ScreenManager : MonoBehaviour {

    public static ScreenManager _ScreenManager { get; private set; }

    //Start Page 1
    public Menu2D _Menu2D;
    //ING Page 2
    public Play2D _Play2D;
    //Save Page 3
    public Save2D _Save2D;
    //Over Page 4
    public Over2D _Over2D;

    public TextUI _GlodTextUI;

    void Awake()
    {
        _ScreenManager = this;
        // The instance must be set first because Menu2D's OnPageEnter reaches the coin text
        // through _ScreenManager.
        ShowMenu(true);
    }
    //进入主菜单界面
    public void ShowMenu(bool state)
    {
        _Menu2D.OnPageEnter(state);
        _Play2D.OnPageExit();
        _Save2D.OnPageExit();
        _Over2D.OnPageExit();
    }
    //进入游戏界面
    public void ShowPlay(bool state)
    {
        _Menu2D.OnPageExit();
        _Play2D.OnPageEnter(state);
        _Save2D.OnPageExit();
        _Over2D.OnPageExit();
    }

    //进入游戏结束界面
    public void ShowOver(bool state)
    {
        _Menu2D.OnPageExit();
        _Play2D.OnPageExit();
        _Save2D.OnPageExit();
        _Over2D.OnPageEnter(state);
    }

    //进入游戏续命界面
    public void ShowSave(bool state)
    {
        _Menu2D.OnPageExit();
        _Play2D.OnPageExit();
        _Save2D.OnPageEnter(state);
        _Over2D.OnPageExit();
    }

    public void UpdateGlod()
    {
        _GlodTextUI.SetNewText(UserGameData._UserGameData.Coin + string.Empty);
    }
}
