/*
 * Plays sound through static calls: each call makes a new GameObject with an AudioSource. The
 * object is either a one-shot that destroys itself when its clip ends or a looping music object
 * recorded in musics. One static switch gates every Play method, and turning it off tears down all
 * recorded music. Objects can be parented to a given GameObject so the sound follows it, or left
 * at the scene root.
 */
using System.Collections.Generic;
using UnityEngine;

public class AudioManager : MonoBehaviour {

	private static bool MusicValume = false; //音乐声音开关

	/// <summary>
	/// Looping music objects keyed by clip, so each clip has at most one entry; the Play methods stop
	/// the earlier one first.
	/// </summary>
	private static Dictionary<AudioClip, GameObject> musics = new Dictionary<AudioClip, GameObject> ();
	//首先设置开关的值

	public static void SetMusicValume(bool state)
	{
		// Turning the switch back on starts nothing by itself; music has to be asked for again
		// with PlayMusic.
		MusicValume = state;
		if (!state) { StopAllMusic (); }
	} 

	public static void PlayAudio(GameObject o , AudioClip clip,float volume)  {
		if (!MusicValume) { return ; }
		GameObject child = new GameObject();
		child.name = "Audio";
		//创建游戏对象 
		child.transform.parent = o.transform;
		//把子对象设置到object下 
		child.transform.localPosition = Vector3.zero;
		//局部坐标系的值 
		child.transform.localEulerAngles = Vector3.zero;
		AudioSource source = child.AddComponent<AudioSource> ();
		source.clip = clip;
		source.volume = volume;
		source.Play ();
		// The delay is the clip's length in seconds, so the object of a 2.5 s clip is removed 2.5
		// s after it starts.
		GameObject.DestroyObject (child, clip.length);
		//clip.length获取音频文件的播放时间
	}

	public static void PlayAudio(GameObject o , AudioClip clip)  
	{
		PlayAudio (o,clip, 1.0f);
	}

	public static void PlayAudio(AudioClip clip)  
	{
		PlayAudio (clip, 1.0f);
	}

	public static void PlayAudio(AudioClip clip,float volume){
		if (!MusicValume) { return ; }
		// With no parent the object sits at the scene root, so the zero local position is the
		// world origin.
		GameObject child = new GameObject();
		child.name = "Audio";
		//创建游戏对象 
		child.transform.localPosition = Vector3.zero;
		//局部坐标系的值 
		child.transform.localEulerAngles = Vector3.zero;
		AudioSource source = child.AddComponent<AudioSource> ();
		source.clip = clip;
		source.volume = volume;
		source.Play ();
		GameObject.DestroyObject (child, clip.length);
		//clip.length获取音频文件的播放时间
	}  

	public static void PlayMusic(GameObject o , AudioClip clip)  {
		if (!MusicValume) { return ; }
		GameObject child = new GameObject();
		child.name = "Music";
		//创建游戏对象 
		child.transform.parent = o.transform;
		//把子对象设置到object下 
		child.transform.localPosition = Vector3.zero;
		//局部坐标系的值 
		child.transform.localEulerAngles = Vector3.zero;
		AudioSource source = child.AddComponent<AudioSource> ();
		source.clip = clip;
		// Music objects get no timed destroy; they live until StopMusic or StopAllMusic removes
		// them.
		source.loop = true;
		source.Play ();
		// Removing the old entry first keeps musics.Add from throwing on a clip that is already a
		// key.
		StopMusic (clip);
		musics.Add (clip, child);
	}

	public static void PlayMusic(AudioClip clip)  {
		if (!MusicValume) { return ; }
		GameObject child = new GameObject();
		child.name = "Music";
		//创建游戏对象 
		child.transform.localPosition = Vector3.zero;
		//局部坐标系的值 
		child.transform.localEulerAngles = Vector3.zero;
		AudioSource source = child.AddComponent<AudioSource> ();
		source.clip = clip;
		source.loop = true;
		source.Play ();
		// Stops any earlier copy of this clip first, also one left by a scene that has been unloaded.
		StopMusic (clip);
		musics.Add (clip, child);
	} 

	public static void StopMusic(AudioClip clip)  {
		if (musics.ContainsKey (clip)) {
			GameObject.DestroyObject (musics[clip]);
			musics.Remove (clip);
		}
	} 

	public static void StopAllMusic()  {
		foreach (GameObject o in musics.Values) {
			GameObject.DestroyObject (o);
		}
		// Clearing after the loop, not inside it, avoids changing the dictionary while it is being
		// enumerated.
		musics.Clear ();
	} 
}
