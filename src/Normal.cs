/*
 * A block with two ways to be removed: unclicked self-destruction reports a life loss upward and
 * marks an error near the screen bottom, while a click spawns an effect and reports a normal hit.
 */
using UnityEngine;

public class Normal : Block {
	

	public Normal () {
	

	}
	
	protected override void OnStart(){
		
		base.OnStart ();
		
	}
	
	protected override void DestorySelf ()
	{
		
		
		SendMessageUpwards ("OnLevelLifeDown");
		// Unity defers destruction to frame end, so the transform is still readable below.
		Object.DestroyObject (gameObject);
		AudioManager.PlayAudio (Manager._Manager.yilou);
		Vector3 pos = transform.position;
		// One world unit above the screen's bottom edge.
		pos.y = Camera.main.ScreenToWorldPoint (Vector2.zero).y + 1;
		ScreenManager._ScreenManager._Play2D._Play.CreateErrorSprite (pos);
		base.DestorySelf ();
	}
	
	protected override void DestoryClick ()
	{
		DestoryByAnimtor ();
		AudioManager.PlayAudio (Manager._Manager.normal);
		SendMessageUpwards ("OnNormal");
		base.DestoryClick ();
	}
	
	public override void DestoryByAnimtor ()
	{
		base.DestoryByAnimtor ();
		GameObject normalEffect = Object.Instantiate (Manager._Manager._NormalEffect) as GameObject;
		Vector3 pos = transform.position;
		pos.z = 0;
		normalEffect.transform.position = pos;
		// The effect instance is removed after two seconds.
		Object.DestroyObject (normalEffect, 2);
	}
}
