/*
 * Gold block: off screen it is simply destroyed; on touch it is destroyed with the normal effect
 * for two seconds, plays eatgold and sends OnGlod up the hierarchy.
 */
using UnityEngine;

public class Glod : Block {

	protected override void OnStart ()
    {
        base.OnStart();
	}

	protected override void DestorySelf()
	{
		DestroyObject (gameObject);
		base.DestorySelf ();
	}
	protected override void DestoryClick()
	{
		DestoryByAnimtor ();
	    AudioManager.PlayAudio(Manager._Manager.eatgold);
        // Unity defers Destroy to the end of the frame, so the object still exists to send this
        // message.
        SendMessageUpwards ("OnGlod");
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
