/*
 * Bomb block: leaving the screen just destroys it, while a touch sends OnLevelOver up the
 * hierarchy, destroys the block, spawns the bomb effect for five seconds and plays the boom clip.
 */
using UnityEngine;

public class Boom : Block {

	protected override void OnStart ()
	{
		base.OnStart ();
	}

	protected override void DestorySelf()
	{
		DestroyObject (gameObject);
		base.DestorySelf ();
	}
	protected override void DestoryClick()
	{
		SendMessageUpwards ("OnLevelOver");
		DestoryByAnimtor ();
	    AudioManager.PlayAudio (Manager._Manager.boom);
		base.DestoryClick ();
	}

	public override void DestoryByAnimtor ()
	{
		base.DestoryByAnimtor ();
		GameObject child = GameObject.Instantiate (Manager._Manager._BoomEffect) as GameObject;
		Vector3 pos = transform.position;
		pos.z = 1f;
		child.transform.position = pos;
		GameObject.DestroyObject (child, 5f);
	}
}
