/*
 * Toggle button for sound: the state starts from PlayerPrefs and is on when nothing was stored.
 * Each change updates the icon, sets AudioManager's switch, asks for background music and stores
 * the new state.
 */
using UnityEngine;
using UnityEngine.UI;

public class MusicBtn : MonoBehaviour {
    public Sprite _spriteOn;
    public Sprite _spriteOff;

    public bool _state;

    Button _btn;
    Image _image; 

    void Start()
    {
        _state = PlayerPrefs.GetInt("Music_State",1)==1;
        _btn = GetComponent<Button>();
        _btn.onClick.AddListener(() =>
        {
            _state = !_state;
            UpdateSprite();
        });
        // Calling it in Start also pushes the stored state into AudioManager, whose switch starts
        // off.
        UpdateSprite(); 
    }
   
    void UpdateSprite()
    {
        if(_image== null)_image = GetComponent<Image>();
        _image.sprite = _state ? _spriteOn : _spriteOff;
        AudioManager.SetMusicValume(_state);
        AudioManager.PlayMusic(Manager._Manager.background);
        PlayerPrefs.SetInt("Music_State", _state?1:0);
        PlayerPrefs.Save();
    }
}
