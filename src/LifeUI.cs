using UnityEngine;
using UnityEngine.UI;

public class LifeUI : MonoBehaviour {
    public Image[] LifeImages;

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}


    public void SetLife(int life)
    {
        for (int i = 0; i < LifeImages.Length; i++)
        {
            // Shows the first life images lit and the rest dark; zero or less makes them all dark.
            LifeImages[i].color = (i < life) ? Color.white : Color.black;
        }
    }
}
