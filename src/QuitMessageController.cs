/*
 * Escape, which is also the Android back key, toggles the quit prompt, and its button quits the
 * app.
 */
using UnityEngine;
using UnityEngine.UI;

public class QuitMessageController : MonoBehaviour
{
    public GameObject Panel;

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Panel.SetActive(!Panel.activeSelf);
        } 
    }

    public void OnQuitApplication()
    {
        print("OnQuitApplication"); 
        Application.Quit();
    }

}
