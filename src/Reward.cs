/*
 * Runs the bonus round. After a two-second title it launches two normal blocks and five bombs
 * along random arcs and turns taps into block hits. It awards 400 points once every block is gone.
 * An OnLevelLifeDown message ends the bonus early without the points, and either way the parent
 * continues with the next normal round.
 */
using UnityEngine;
/// <summary>
/// Bouns Layer 的Max Score为400
/// </summary>
public class Reward : MonoBehaviour
{

    bool startGame;

    void Start()
    {
        ScreenManager._ScreenManager._Play2D._RoundUI.SetNewText("Bouns Time");
        ScreenManager._ScreenManager._Play2D._ScoreText.gameObject.SetActive(false);
        Invoke("DelayStart", 2f);
    }

    void DelayStart()
    {
        startGame = true;
        AudioManager.PlayAudio(Manager._Manager.start2);
        //生成Block 
        for (int i = 0; i < 2; i++)
        {
            var _block = Instantiate(Manager._Manager.NormalSprites[UserGameData._UserGameData.CurrentIndex]) as GameObject;
            _block.transform.SetParent(transform);
            _block.AddComponent<Normal>();
            _block.AddComponent<Bezier>().OnStart(0.1f);
        }


        for (int i = 0; i < 5; i++)
        {
            var _block = Instantiate(Manager._Manager.BoomSprite) as GameObject;
            _block.AddComponent<Boom>();
            _block.transform.SetParent(transform);
            _block.AddComponent<Bezier>().OnStart(0.2f);
        }
    }

    void Update()
    {
        if (startGame)
        {
            //处理输入相关
            foreach (var touch in Input.touches)
            {
                if (touch.phase == TouchPhase.Began)
                {
                    RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(touch.position), Vector2.zero);
                    if (hit.collider != null)
                    {

                        var hitObject = hit.collider.gameObject;
                        if (hitObject.GetComponent<Block>())
                        {
                            hitObject.SendMessage("OnTouchDown");
                        }
                        else
                        {

                        }
                    }
                }
            }

            // The check runs every frame after the start, so remaining blocks keep the round open;
            // OnLevelComplete disables the component, so the award happens once.
            if (transform.childCount == 0)
            {
                OnLevelComplete();
            }
        }
    }

    void OnNormal()
    {
    }

    /// <summary>
    /// Stops all arcs so the blocks freeze, tells Play to move on, and removes the round after one
    /// second.
    /// </summary>
    void OnLevelOver()
    {
        SendMessageUpwards("BounsLevelEnd");

        var bezies = transform.GetComponentsInChildren<Bezier>();
        foreach (var item in bezies)
        {
            Destroy(item);
        }
        DestroyObject(gameObject, 1f);
    }

    void OnLevelLifeDown()
    {
        OnLevelOver();
    }

    /// <summary>
    /// Adds the fixed 400 straight to the score and refreshes the label; Play moves on two seconds
    /// later.
    /// </summary>
    void OnLevelComplete()
    {
        OneGameData.Score += 400;
        ScreenManager._ScreenManager._Play2D._ScoreText.SetNewText(OneGameData.Score + string.Empty);
        ScreenManager._ScreenManager._Play2D._MessageUI.SetNewText("+400 Score");
        enabled = false;
        Invoke("TallParent", 2f);
    }

    void TallParent()
    {
        SendMessageUpwards("BounsLevelEnd");
        DestroyObject(gameObject);
    }
}
