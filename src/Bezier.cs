/*
 * Moves a block along a quadratic Bezier arc at a random pace. The arc starts below the screen,
 * rises toward a control point well above it and falls back below.
 */
using UnityEngine;

/// <summary>
/// Bezier Animtor 
/// </summary>
public class Bezier : MonoBehaviour
{
    Vector3 p0;
    Vector3 p1;
    Vector3 p2;

    float gameTime;
    float Speed;

    public void OnStart(float z)
    {
        p0 = Camera.main.ScreenToWorldPoint(new Vector3(Random.Range(0, Screen.width), -200));
        p1 = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width / 2, Random.Range(Screen.height * 1.5f, Screen.height * 2)));
        p2 = Camera.main.ScreenToWorldPoint(new Vector3(Random.Range(0, Screen.width), -100));

        p0.z = z;
        p1.z = z;
        p2.z = z;

        transform.position = p0;

        // Speed scales the curve parameter per second, so 0.25 reaches the end point after 4
        // seconds; the random range gives about 3.3 to 5 seconds.
        Speed = Random.Range(0.201f, 0.303f);
    }

    void Update()
    {
        gameTime += Time.deltaTime * Speed;
        transform.position
            = (1 - gameTime) * (1 - gameTime) * p0
            + 2 * (1 - gameTime) * gameTime * p1
            + gameTime * gameTime * p2;
    }
}
