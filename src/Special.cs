/*
 * Special block: off screen it is just destroyed; on touch it is destroyed with the normal effect
 * for two seconds, plays eatdouzi and sends OnSpecial up the hierarchy.
 */
using UnityEngine;

public class Special : Block {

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
		DestoryByAnimtor ();
	    AudioManager.PlayAudio(Manager._Manager.eatdouzi);
        SendMessageUpwards ("OnSpecial");
		base.DestoryClick ();
	}

	public override void DestoryByAnimtor ()
	{
		base.DestoryByAnimtor ();
		GameObject child = GameObject.Instantiate (Manager._Manager._NormalEffect) as GameObject;
		Vector3 pos = transform.position;
		pos.z = 0f;
		child.transform.position = pos;
		GameObject.DestroyObject (child, 2f);
	}
}
