/*
 * Static per-round state plus a weighted random pick of block type; the score setters also refresh
 * the score text on the play page.
 */
using UnityEngine;

internal enum BlockType
{
    None,
    Normal, //普通卡
    Boom, //炸弹卡
    Glod, //金币卡
    Special, //特殊卡
}
internal class OneGameData {
    public const float BlockSizeY = 2.23f;
    public static int SpecialCount;
    public static int SaveLevel = -1;
    public static int Score;
    public static void UpdateScore(int score)
    {
        OneGameData.Score = score;
        ScreenManager._ScreenManager._Play2D._ScoreText.SetNewText(OneGameData.Score+string.Empty);
    }
    /// <summary>
    /// Adds to the running score, so a negative value lowers it.
    /// </summary>
    public static void UpdateScoreBy(int score)
    {
        Score += score;
        ScreenManager._ScreenManager._Play2D._ScoreText.SetNewText(OneGameData.Score + string.Empty);
    }

    /// <summary>
    /// 根据百分比获取随机数
    /// </summary>
    public static BlockType GetRandom(float normal, float boom, float special, float glod)
    {
        // One draw in 0..999; each type takes the next share of it, in the order given.
        int draw = UnityEngine.Random.Range(0, 1000);
        // The weights are shares of 1000: with 700, 100, 50, 100 a draw of 0-699 gives Normal,
        // 700-799 Boom, 800-849 Special, 850-949 Glod and 950-999 None; weights summing to 1000 or
        // more never give None.
        if (draw < normal)
        {
            return BlockType.Normal;
        }
        else if (draw < normal + boom)
        {
            return BlockType.Boom;
        }
        else if (draw < normal + boom + special)
        {
            return BlockType.Special;
        }
        else if (draw < normal + boom + special + glod)
        {
            return BlockType.Glod;
        }
        else
        {
            return BlockType.None;
        }

    }
}
