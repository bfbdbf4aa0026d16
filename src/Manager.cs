/*
 * Holds the clips, sprites and effect prefabs assigned in the Inspector and exposes this instance
 * through the static _Manager, which Awake sets so other scripts can read it from their Start or
 * later.
 */
using UnityEngine;

public class Manager : MonoBehaviour {
    public static Manager _Manager;

    public AudioClip btnClickClip;
    public AudioClip diancuo;
    public AudioClip background;
    public AudioClip boom;
    public AudioClip normal;
    public AudioClip eatgold;
    public AudioClip eatdouzi;
    public AudioClip over;
    public AudioClip over_choujian;
    public AudioClip qiaoluo;
    public AudioClip start1;
    public AudioClip start2;
    public AudioClip yilou;

    /// <summary>
    /// Its length sets how many entries Menu2D lets the player step through.
    /// </summary>
    public Object[] NormalSprites;
    public Object BoomSprite;
    public Object SpecialSprite;
    public Object GlodSprite;
    public Object ErrorSprite;

    public Object _NormalEffect;
    public Object _BoomEffect;


    public Sprite[] _backgrounds;
    public Sprite _bonusbackground;

    // Use this for initialization
    void Awake () {
        _Manager = this;
    }
}
