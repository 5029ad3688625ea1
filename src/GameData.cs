/*
 * Keeps the player's profile in one static UserData object and stores it as JSON under a single
 * PlayerPrefs key. Load must run before the other static helpers, because they use userData
 * without a null check. Load either replaces the object with the saved copy or writes a fresh
 * default one. Save serializes the whole object each time, and SaveToCloud sends the same JSON to
 * GameSparksManager.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using SimpleJSON;

public class GameData {

    public static UserData userData = null;

    public static bool isLoad = false;
    public static void Load()
    {
        isLoad = true;
        if (userData == null)
        {
            userData = new UserData();
        }

        // With a stored key, the default object built above is replaced by the deserialized one.
        // Without a key, Save writes the defaults so the key exists on the next launch.
        if (PlayerPrefs.HasKey(TagDefine.saveData))
        {
            string json_string = PlayerPrefs.GetString(TagDefine.saveData);
            userData = JsonUtility.FromJson<UserData>(json_string);
        }
        else
        {
            Save();
        }
    }

    public static void RefreshNewDay()
    {               
        // The ticks count from DateTime's year one in local time, so the integer part of TotalDays
        // is a day number and the fraction is the time of day. Example: a stored 10.9 and a
        // current 11.2 floor to 10 and 11, so the day rolls over; 11.2 then 11.8 do not.
        double totalDays = new System.TimeSpan(DateTime.Now.Ticks).TotalDays;

        if (Math.Floor(totalDays) > Math.Floor(userData.Totaldays) )
        {            
            userData.Totaldays = totalDays;
            Save();
        }
    }    

    public static void Save()
    {        
        // When Save runs before Load, the defaults are written.
        if (userData == null)
        {
            userData = new UserData();
        }
        string json_string = JsonUtility.ToJson(userData);        
        PlayerPrefs.SetString(TagDefine.saveData, json_string);
        PlayerPrefs.Save();
    }

    public static void SaveToCloud()
    {
        GameSparksManager.Request_SaveToCloud(JsonUtility.ToJson(userData));
    }

    public static void Star(int value)
    {
        userData.StarAdd(value);
    }

    public static void Level(int value)
    {
        userData.Level(value);                
    }

    public static void Score(int value)
    {
        userData.Score(value);
    }   
}


// This is your game data, perform your read/write logic here

public class UserData {
    public string uid = string.Empty;
    public string gameSpark_username = string.Empty;
    public string gameSpark_password = string.Empty;
    public string displayName = string.Empty;

    public bool is_remove_ads = false;
    public bool isRate = false;
    public bool isTutorial_1 = false;

    public bool isInputName = false;// check Initial 
    public bool isInputNameSaveToClould = false;

    public List<string> listInvite = null;// invite,like,share facebook

    /// <summary>
    /// RefreshNewDay compares against this day stamp. The constructor sets it to the current
    /// moment, so a fresh profile does not count as a new day right away.
    /// </summary>
    public double Totaldays = 0;

    public int star = 50;
    public int bestLevel = 1;
    public int bestScore = 0;
    
    public int lvl_start_ball = 1;
    public int lvl_ball_power = 1;
    public int lvl_fire_rate = 1;
    public int lvl_bar_lenght = 1;
    
    //Analytical
    public int totalTimesPlayed;
    public float totalDurationPlayed = 0f;
    public float totalScore = 0f;
    public float lastScore = 0f;


    public UserData()
    {
        listInvite = new List<string>();

        this.lvl_start_ball = 1;
        this.lvl_ball_power = 1;
        this.lvl_fire_rate = 1;
        this.lvl_bar_lenght = 1;

        displayName = string.Empty;
        star = 50;
        bestLevel = 1;
        isInputName = false;

        this.Totaldays = new System.TimeSpan(DateTime.Now.Ticks).TotalDays;
    }

    public void StarAdd(int value)
    {
        // Negative values spend stars, and the balance clamps at zero: 30 plus -50 gives 0, not
        // -20.
        this.star += value;
        if (this.star < 0)
        {
            this.star = 0;
        }       
    }

    public void Level(int value)
    {
        // Keeps only the maximum; lower or equal values are ignored.
        if ( value > bestLevel)
        {
            bestLevel = value;
        }        
    }

    public void Score(int value)
    {
        if (value > bestScore)
        {
            bestScore = value;
        }        
    }

    /// <summary>
    /// A duplicate id and a null list both return false, so true means the id was newly recorded.
    /// </summary>
    public bool AddInviteFriends( string getInvite)// Return true if is no exist
    {
        if (listInvite != null)
        {
            if (!listInvite.Contains(getInvite))
            {
                listInvite.Add(getInvite);
                return true;
            }
            return false;
        }
            
        return false;
    }

    public int Get_Invite_Amount()
    {
        if (listInvite != null)
            return listInvite.Count;
        return 0;
    }
}
