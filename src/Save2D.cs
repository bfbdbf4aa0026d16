/*
 * Continue prompt: yes spends one SpecialCount and returns to play with state false, while no sets
 * the count to zero and opens the game-over page; both refresh the count shown on the play page.
 */
using UnityEngine;

public class Save2D : Page2D {

    public void OnBtnYes()
    {
        OneGameData.SpecialCount--;
        ScreenManager._ScreenManager._Play2D._SaveTextUI.SetNewText(OneGameData.SpecialCount +string.Empty);
        UserGameData._UserGameData.SaveData();
        ScreenManager._ScreenManager.ShowPlay(false);

    }

    public void OnBtnNo()
    {
        OneGameData.SpecialCount = 0;
        ScreenManager._ScreenManager._Play2D._SaveTextUI.SetNewText(OneGameData.SpecialCount + string.Empty);
        ScreenManager._ScreenManager.ShowOver(true);
    }
}
