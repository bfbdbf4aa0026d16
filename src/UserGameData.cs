/*
 * Player save data kept as JSON in PlayerPrefs under a single key. The static property loads it on
 * first access, or makes a fresh record with zero coins and best score and index 0 unlocked.
 * Changes stay in memory until SaveData writes the whole object.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class UserGameData {

    private const string fileName = "___SmashFu_UserGameData";
    public int CurrentIndex;
    public int Coin;
    public int BestScore;
    public List<int> cars;

    private static UserGameData _userGameData;
    public static UserGameData _UserGameData
    {
        get
        {
            if (_userGameData == null)
            {
                string str = PlayerPrefs.GetString(fileName);
                if (!string.IsNullOrEmpty(str))
                {
                    _userGameData = JsonUtility.FromJson<UserGameData>(str);
                }
                else
                {
                    _userGameData = new UserGameData
                     {
                         Coin = 0,
                         BestScore=0,
                         cars = new List<int> { 0 },
                     };
                }
            }
            return _userGameData;
        }
    }

    public void SaveData()
    {
        string json = JsonUtility.ToJson(this);
        PlayerPrefs.SetString(fileName, json);
        PlayerPrefs.Save();
    }

    public void UnLock(int type)
    {
        // Skipping indices that are already unlocked keeps cars free of duplicates.
        if (!CheckLock(type)) return;
        cars.Add(type);
    }
    public bool CheckLock(int type)
    {
        // cars lists the unlocked indices, so true means locked.
        if (cars.Contains(type)) return false;
        return true;
    }


    public bool SetBestScore(int score)
    {
        // Saves only on a new best and returns whether there was one; an equal score returns
        // false.
        if (BestScore < score)
        {
            BestScore = score;
            SaveData();
            return true;
        }
        return false;
    }


    
}
