/*
 * Shows a running average frame rate. Every half second it samples timeScale divided by deltaTime
 * and averages all samples so far, restarting the average after more than 100 samples.
 */
using UnityEngine;
using UnityEngine.UI;

public class FrameRateController : MonoBehaviour
{

    public Text _Text;
    float updateTime = 0.5f;
    private float time, count;
    private int frame;
    private float fps;


    void Start()
    {
        time = updateTime;

    }

    // Update is called once per frame
    void Update()
    {
        Controller();

    }
    void Controller()
    {
        time -= Time.deltaTime;
        if (time <= 0)
        {
            time = updateTime;
            count += Time.timeScale / Time.deltaTime;
            frame++;
            // Two samples of 60 and 30 display 45.
            fps = count / frame;

            _Text.text = "FPS     " + fps.ToString();
        }
        if (frame > 100)
        {
            count = 0;
            frame = 0;
        }
    }
}
