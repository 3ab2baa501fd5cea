using System;
using System.Collections.Generic;
using UnityEngine;

public struct ScoreData
{
    public DateTime datum;
    public int score;
    public ScoreData(DateTime newDate, int newScore)
    {
        datum = newDate;
        score = newScore;
    }
}

public class GameInfo
{
    public string id; // name of the game-entry (<R1 id="Add1">)
    public string cat; // parent-name of the game-entry (<Additions>)
    public int highscore; // current highest score from any difficulty
    public bool locked; // locked games are not accessible
    public int dynamicDA;
    public int highestDA;
    public bool played; // played becomes true when the game was played
    public ScoreData[] top3 = new ScoreData[3]; // top3 scores (<score datum="..">x</score>)
    public List<ScoreData> scoreList = new List<ScoreData>(); // list containing the past 5 results

    //
    // Function: GameInfo
    // called from
    //  WS_FileIO.ReadInfo
    //
    // Konstruktor zum einfachen Anlegen des Objekts, wenn Werte bereit stehen.
    //
    public GameInfo(string ident, string cat, int score, bool locked, int dynamicDA, int highestDA, bool played)
    {
        id = ident;
        this.cat = cat;
        highscore = score;
        this.locked = locked;
        this.played = played;
        this.dynamicDA = dynamicDA;
        this.highestDA = highestDA;
    }

    //
    // Function: GameInfo
    // called from
    //  WS_FileIO.ReadInfo
    //
    // Konstruktor zum einfachen Anlegen des Objekts, wenn noch auf Werte zugegriffen werden muss.
    //
    public GameInfo()
    {
        id = null;
        cat = null;
        highscore = 0;
        locked = true;
        played = false;
    }
}
