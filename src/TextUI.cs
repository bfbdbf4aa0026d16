using UnityEngine;
using UnityEngine.UI;

public class TextUI : MonoBehaviour {
    Text _ScoreText;
    Animation _Animation;

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    /// <summary>
    /// The child Text and Animation are looked up on first call, so this works even if Start has
    /// not run yet; each call also replays the animation.
    /// </summary>
    internal void SetNewText(string text)
    {
        if (_ScoreText == null)
        {
            _ScoreText = transform.GetComponentInChildren<Text>();
        }
        _ScoreText.text = text;
        if (_Animation == null)
        {
            _Animation = transform.GetComponentInChildren<Animation>();
        }
        _Animation.Play();
    }
}
