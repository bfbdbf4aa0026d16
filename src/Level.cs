/*
 * Runs one round of the tapping game. After a two-second intro it spawns rows of falling blocks
 * above the screen until the round timer runs out, and it turns taps into block hits or misses.
 * The round finishes once every block has left. Block outcomes arrive as messages such as OnNormal
 * and OnGlod, while misses, game over and completion go up to the parent by message name.
 */
using UnityEngine;


/// <summary>
/// 关卡相关
/// </summary>
public class Level : MonoBehaviour
{
    /// <summary>
    /// Round number, set by the creator before Start; it drives every spawn share, the fall speed
    /// and the round length.
    /// </summary>
    public int _level;

    /// <summary>
    /// Most recently spawned block; each new row stacks one block height above it.
    /// </summary>
    GameObject _LastBlock;

    float speed;
    float normal;
    float boom;
    float special;
    float glod;

    int index;

    float levelTime;

    bool startGame;

    /// <summary>
    /// Restarts the same round: current blocks play their removal, and ClearData schedules the
    /// intro and spawning again.
    /// </summary>
    void ReStart()
    {
        //清除现有block
        var blocks = transform.GetComponentsInChildren<Block>();

        foreach (var item in blocks)
        {
            item.DestoryByAnimtor();
        }

        ClearData();
    }

    void Start()
    {
        ClearData();
    }

    //随机新的关卡
    void ClearData()
    {
        // Spawn shares (per mille) grow each round and are capped at 800; specials and coins stay at
        // 5 and 2, and from round 13, where skins and bombs fill the whole draw, no longer come.
        normal = _level * 60;
        normal = Mathf.Min(800f, normal);

        boom = _level * 20;
        boom = Mathf.Min(800f, boom);

        speed = (_level * 0.4f) + 3f;
        speed = Mathf.Min(10f, speed);

        special = 5f;
        glod = 2f;

        // Round 3 lasts 31.5 seconds at speed 4.2; speed reaches its cap of 10 from round 18.
        levelTime = _level * 0.5f + 30;

        startGame = false;

        AudioManager.PlayAudio(Manager._Manager.start1);

        ScreenManager._ScreenManager._Play2D._RoundUI.SetNewText(string.Format("Round {0}", _level));

        // Play and spawning stay off for two seconds while the round title shows.
        Invoke("DelayStart", 2f);

        ScreenManager._ScreenManager._Play2D._ScoreText.gameObject.SetActive(false);
    }

    void DelayStart()
    {
        ScreenManager._ScreenManager._Play2D._ScoreText.gameObject.SetActive(true);

        startGame = true;
        // The trigger spans twice the world point of the screen's top-right corner, so taps
        // between blocks still hit something and count as misses in Update.
        var boxCollider2D = gameObject.AddComponent<BoxCollider2D>();
        boxCollider2D.size = Camera.main.ScreenToWorldPoint(new Vector2(Screen.width, Screen.height)) * 2f;
        boxCollider2D.isTrigger = true;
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
                        var level = hitObject.GetComponent<Level>();
                        // Hitting the round's own collider means the tap missed every block.
                        if (level)
                        {
                            level.OnTouchDown(touch.position);
                        }
                        else if (hitObject.GetComponent<Block>())
                        {
                            hitObject.SendMessage("OnTouchDown");
                        }
                        else
                        {
                        }
                    }
                }
            }

            levelTime -= Time.deltaTime;
            //关卡是否结束
            if (levelTime <= 0)
            {
                // Once time runs out nothing more spawns, and completion waits until all children,
                // the blocks, are gone.
                if (transform.childCount == 0)
                {
                    OnLevelComplete();
                }
            }
            else
            {
                AutoCreate();
            }
        }
    }

    /// <summary>
    /// A new row is added when the last one has fallen below one block height above the screen top,
    /// which keeps rows back to back.
    /// </summary>
    void AutoCreate()
    {
        //块生成相关
        if (_LastBlock)
        {
            if (_LastBlock.transform.position.y < (Camera.main.ScreenToWorldPoint(new Vector2(0, Screen.height)).y + OneGameData.BlockSizeY))
                OnCreate();
        }
        else
        {
            OnCreate();
        }
    }

    /// <summary>
    /// A miss plays the error sound, costs a life through the parent and leaves an error mark at
    /// the tapped point.
    /// </summary>
    void OnTouchDown(Vector2 position)
    {
        AudioManager.PlayAudio(Manager._Manager.diancuo);
        OnLevelLifeDown();
        ScreenManager._ScreenManager._Play2D._Play.CreateErrorSprite(Camera.main.ScreenToWorldPoint(position));
    }

    void OnCreate()
    {
        float y = 0;

        if (_LastBlock == null)
        {
            //y位置
            y = (Camera.main.ScreenToWorldPoint(new Vector2(0, Screen.height)).y + OneGameData.BlockSizeY);
        }
        else
        {
            y = _LastBlock.transform.position.y + OneGameData.BlockSizeY;
        }

        GameObject _proto = null;
        BlockType _blockType = BlockType.None;
        // The row is drawn again if none of its four cells produced a block, so every row holds at
        // least one.
        while (_proto == null)
        {

            //产生左右四个格子

            for (int i = 0; i < 4; i++)
            {
                // Each cell's type comes from OneGameData.GetRandom with the four shares; a None
                // result leaves that cell empty.
                _blockType = OneGameData.GetRandom(normal, boom, special, glod);

                switch (_blockType)
                {
                    case BlockType.Normal:
                        _proto = Instantiate(Manager._Manager.NormalSprites[UserGameData._UserGameData.CurrentIndex]) as GameObject;
                        _proto.transform.SetParent(transform);
                        _proto.AddComponent<Move>().Speed = speed;
                        // Columns sit at x = -2.25, -0.75, 0.75 and 2.25, 1.5 apart.
                        _proto.transform.position = new Vector3(-2.25f + i * 1.5f, y, 0.1f);
                        _proto.AddComponent<Normal>();
                        index++;
                        break;
                    case BlockType.Boom:
                        _proto = Instantiate(Manager._Manager.BoomSprite) as GameObject;
                        _proto.transform.SetParent(transform);
                        _proto.AddComponent<Move>().Speed = speed;
                        _proto.transform.position = new Vector3(-2.25f + i * 1.5f, y, 0.1f);
                        _proto.AddComponent<Boom>();
                        index++;
                        break;
                    case BlockType.Special:
                        _proto = Instantiate(Manager._Manager.SpecialSprite) as GameObject;
                        _proto.transform.SetParent(transform);
                        _proto.AddComponent<Move>().Speed = speed;
                        _proto.transform.position = new Vector3(-2.25f + i * 1.5f, y, 0.1f);
                        _proto.AddComponent<Special>();
                        index++;
                        break;
                    case BlockType.Glod:
                        _proto = Instantiate(Manager._Manager.GlodSprite) as GameObject;
                        _proto.transform.SetParent(transform);
                        _proto.AddComponent<Move>().Speed = speed;
                        _proto.transform.position = new Vector3(-2.25f + i * 1.5f, y, 0.1f);
                        _proto.AddComponent<Glod>();
                        index++;
                        break;
                    default:
                        break;
                }
            }
        }
        // The row's last created block stands for the row in AutoCreate.
        _LastBlock = _proto;
    }

    /// <summary>
    /// 处理到达底部的Action信息
    /// </summary>
    void OnNormal()
    {
        OneGameData.UpdateScoreBy(10);
    }

    void OnGlod()
    {
        UserGameData._UserGameData.Coin += 10;
        ScreenManager._ScreenManager._GlodTextUI.SetNewText(UserGameData._UserGameData.Coin + string.Empty);
        UserGameData._UserGameData.SaveData();
    }

    /// <summary>
    /// Counts a collected special; Play later offers the save dialog when this count is above zero.
    /// </summary>
    void OnSpecial()
    {
        OneGameData.SpecialCount++;
        ScreenManager._ScreenManager._Play2D._SaveTextUI.SetNewText(OneGameData.SpecialCount + string.Empty);
    }

    /// <summary>
    /// Level has no OnOver or OnLifeDown of its own, so SendMessageUpwards reaches the parent Play.
    /// </summary>
    void OnLevelOver()
    {
        SendMessageUpwards("OnOver");
    }

    void OnLevelLifeDown()
    {
        SendMessageUpwards("OnLifeDown");
    }

    /// <summary>
    /// Disabling the component stops Update, so no input or spawning happens during the two-second
    /// message.
    /// </summary>
    void OnLevelComplete()
    {
        ScreenManager._ScreenManager._Play2D._MessageUI.SetNewText("Level Complete");
        enabled = false;
        startGame = false;
        Invoke("TallParent", 2f);
    }

    /// <summary>
    /// Play builds the next round or a bonus round before this object goes away.
    /// </summary>
    void TallParent()
    {
        SendMessageUpwards("OnNextLevel");
        DestroyObject(gameObject);
    }

    /// <summary>
    /// Freezes the round on game over. Removing each Move also removes its Rigidbody2D, and
    /// removing the colliders, including the round's own trigger, ends hit tests.
    /// </summary>
    void StopMove()
    {
        startGame = false;
        var _moves = transform.GetComponentsInChildren<Move>();
        foreach (Move item in _moves)
        {
            Destroy(item);
        }

        var _boxCollider2Ds = transform.GetComponentsInChildren<BoxCollider2D>();
        foreach (var item in _boxCollider2Ds)
        {
            Destroy(item);
        }
    }
}
