/*
 * Game-over page: entering records the score through SetBestScore, which saves only a new best,
 * fills both score texts and plays the animation. One second later ShowGameOver swaps the
 * animation for the panel and tries an ad.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

public class Over2D : Page2D {

    public Text _ScoreText;
    public Text _BestScoreText;
    public Animation _Animation;
    public GameObject Panel;

    public override void OnPageEnter(bool state)
    {
        base.OnPageEnter(state);
        UserGameData._UserGameData.SetBestScore(OneGameData.Score);
        _Animation.Play();
        _Animation.gameObject.SetActive(true);
         Panel.SetActive(false);
        _ScoreText.text = string.Empty + OneGameData.Score;
        _BestScoreText.text = string.Empty + UserGameData._UserGameData.BestScore;
        // Invoke finds the method by its name string, so renaming ShowGameOver breaks this call.
        Invoke("ShowGameOver",1f);



    }

    public void ShowAd()
    {
        if (Advertisement.IsReady())
        {
            Advertisement.Show();
        }
    }

    private void ShowGameOver()
    {
        Panel.SetActive(true);
        _Animation.gameObject.SetActive(false);
        ShowAd();
    }

    public void OnPlay()
    {
        ScreenManager._ScreenManager.ShowMenu(true);
    }


}
