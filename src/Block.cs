/*
 * Base for clickable sprite blocks: Update watches the SpriteRenderer, so a block is removed
 * through DestorySelf only after it has been on screen and has then left it. A touch calls
 * DestoryClick, and subclasses fill in both.
 */
using UnityEngine;

public class Block : MonoBehaviour {

	protected SpriteRenderer _renderer;
	bool _inCamera;

	void Start () {
		_renderer = GetComponent<SpriteRenderer>();
		_inCamera = false;
		OnStart ();
	}
	
	// Update is called once per frame
	void Update () {
		if (_inCamera) {
			if (!_renderer.isVisible) {
				DestorySelf ();
			}
		} else {
			if (_renderer.isVisible) {
				_inCamera = true;
			}
		}
	}


	void OnTouchDown()
	{
		DestoryClick ();
	}

	protected virtual void OnStart()
	{

	}
	protected virtual void DestorySelf()
	{
	}
	protected virtual void DestoryClick()
	{

	}
	public virtual void DestoryByAnimtor()
	{
		DestroyObject (gameObject);
	}
}
