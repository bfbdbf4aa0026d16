/*
 * Wraps a Text and an Animation found on this object or its children: SetNewText sets the string
 * and replays the animation.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextUI : MonoBehaviour {
    Text _Text;
    Animation _Animation;

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    internal void SetNewText(string text)
    {
        // Both are looked up on first use, so this works even when called before Start.
        if (_Text == null)
        {
            _Text = transform.GetComponentInChildren<Text>();
        }
        _Text.text = text;
        if (_Animation == null)
        {
            _Animation = transform.GetComponentInChildren<Animation>();
        }
        _Animation.Play();
    }
}
