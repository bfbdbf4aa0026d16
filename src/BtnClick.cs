/*
 * Gives a Button the shared click sound by adding a listener that plays Manager's btnClickClip,
 * which AudioManager skips while sound is off.
 */
using UnityEngine;
using UnityEngine.UI;

public class BtnClick : MonoBehaviour {
	Button _btn;
	void Start ()
	{
		//实现button的回调方法
		_btn = GetComponent <Button>(); 

		_btn.onClick.AddListener (() => {
            AudioManager.PlayAudio(Manager._Manager.btnClickClip);
		});
	}
}
