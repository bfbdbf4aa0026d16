/*
 * Play page: entering hides the ObdaVioAd element, creates a Play component on a new object the
 * first time, and hands the state to it.
 */
using UnityEngine;

public class Play2D : Page2D {
    public TextUI _RoundUI;
    public TextUI _ScoreText;
    public TextUI _MessageUI;
    public LifeUI _LifeUI;
    public TextUI _SaveTextUI;

    public Play _Play;

    public override void OnPageEnter(bool state)
    {
        base.OnPageEnter(state);
        ObdaVioAd._ObdaVioAd.SetVisable(false);
        if (_Play== null)
        {
            GameObject child = new GameObject("Play");
            _Play = child.AddComponent<Play>();
        }
        _Play.OnStart(state);
    }

    public void SetLife(int life)
    {
        // Caps at three, so a life of 5 lights the same three images as 3.
        life = Mathf.Min(3, life);
        _LifeUI.SetLife(life);
    }

    public void SetLifeActive(bool visable)
    {
        _LifeUI.gameObject.SetActive(visable);
    }
}
