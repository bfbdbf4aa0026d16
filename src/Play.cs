/*
 * Owns the game session. It keeps the round number and three lives and creates each round as a
 * child Level, inserting a bonus Reward round after every third round. It reacts to the messages
 * those children send up, and OnStart either begins a fresh game or resumes the current round with
 * full lives.
 */
using UnityEngine;


public class Play : MonoBehaviour
{
    int currentLevel;
    GameObject _LastLevel;

    int Life;

    SpriteRenderer _SpriteRenderer;


    /// <summary>
    /// Marks a missed tap for one second, at z 0 under this object.
    /// </summary>
    public void CreateErrorSprite(Vector3 worldPosition)
    {
        var _block = Instantiate(Manager._Manager.ErrorSprite) as GameObject;
        worldPosition.z = 0;
        _block.transform.position = worldPosition;
        _block.transform.localScale = new Vector3(1, 1, 1);
        _block.transform.SetParent(transform);
        DestroyObject(_block, 1f);
    }

    public void OnStart(bool clear)
    {
        if (_SpriteRenderer == null)
        {
            _SpriteRenderer = gameObject.AddComponent<SpriteRenderer>();
        }

        if (clear)
        {
            _SpriteRenderer.sprite = Manager._Manager._backgrounds[0];
            OneGameData.UpdateScore(0);
            currentLevel = 1;
            DestroyObject(_LastLevel);
            CreateLevel();
        }
        else
        {
            //Clear BlockScene
            Life = 3;
            ScreenManager._ScreenManager._Play2D.SetLifeActive(true);
            ScreenManager._ScreenManager._Play2D.SetLife(Life);

            // Resuming needs an existing round; ReStart clears its blocks and replays its intro.
            _LastLevel.SendMessage("ReStart");
            //send message to level; // refresh level
        }
        transform.position = new Vector3(0, 0, 1);
    }


    //创建初始关卡
    void CreateLevel()
    {
        Life = 3;
        ScreenManager._ScreenManager._Play2D.SetLifeActive(true);
        ScreenManager._ScreenManager._Play2D.SetLife(Life);

        _LastLevel = new GameObject(string.Format("Level_{0}", currentLevel));
        _LastLevel.transform.SetParent(transform);
        _LastLevel.transform.localPosition = new Vector3();
        _LastLevel.AddComponent<Level>()._level = currentLevel;
    }

    //创建Bouns关卡
    void CreateBounsLevel()
    {
        _SpriteRenderer.sprite = Manager._Manager._bonusbackground;
        ScreenManager._ScreenManager._Play2D.SetLifeActive(false);
        _LastLevel = new GameObject("BounsLevel");
        _LastLevel.transform.SetParent(transform);
        _LastLevel.transform.localPosition = new Vector3();
        _LastLevel.AddComponent<Reward>();
    }

    void OnLifeDown()
    {
        Life--; 
        ScreenManager._ScreenManager._Play2D.SetLife(Life);
        // Lives go 3, 2, 1, 0, so the third miss ends the game.
        if (Life <= 0)
        {
            OnOver();
        }
    }

    void OnOver()
    {
        // Freezes the round's blocks, then waits two seconds before showing the result.
        _LastLevel.SendMessage("StopMove");
        Invoke("DelayShowOver", 2f);
    }

    void DelayShowOver()
    {
        // With any specials collected the save dialog appears; otherwise the game-over screen
        // does.
        if (OneGameData.SpecialCount > 0)
        {
            //Show Save Dialog
            ScreenManager._ScreenManager.ShowSave(true);
        }
        else
        {
            ScreenManager._ScreenManager.ShowOver(true);
        }
    }

    void OnNextLevel()
    {
        // Rounds 3, 6, 9 and so on lead to a bonus round, and the round number moves on only when
        // the bonus ends.
        if (currentLevel % 3 == 0)
        {
            //Bouns LevelLayer
            CreateBounsLevel();
        }
        else
        {
            currentLevel++;
            //Normal LevelLayer
            CreateLevel();
        }
    }

    void BounsLevelEnd()
    {
        currentLevel++;
        CreateLevel();

        //Change Scene
        _SpriteRenderer.sprite = Manager._Manager._backgrounds[(currentLevel / 3) % Manager._Manager._backgrounds.Length];
    }
}
