/*
 * Plain data for one saved game, kept outside any database: the row reached, the shot position
 * split into X and Y, the ball count, the score, and lists of boxes, props and prop ids. _Box and
 * _Prop each describe one board item placed by X and Y. The constructors set nothing, so the three
 * lists stay null until something assigns them.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// /GameInfo,非数据库
/// </summary>
public class GameInfo
{
    public GameInfo()
    {
    }
    public int PassRow
    {
        get;
        set;
    }
    public float ShotPosX
    {
        get;
        set;
    }
    public float ShotPosY
    {
        get;
        set;
    }
    public int BallsCount
    {
        get;
        set;
    }
    public int Score
    {
        get;
        set;
    }
    public List<_Box> BoxsList
    {
        get;
        set;
    }
    public List<_Prop> PropsList
    {
        get;
        set;
    }
    public List<int> PropIdList
    {
        get;
        set;
    }
}

/// <summary>
/// /Model,辅助类
/// </summary>
public class _Box
{
    public _Box()
    {
    }
    public int Y
    {
        get;
        set;
    }
    public int X
    {
        get;
        set;
    }
    public int MaxHP
    {
        get;
        set;
    }
    public int HP
    {
        get;
        set;
    }
    public string Name
    {
        get;
        set;
    }
    public string Color
    {
        get;
        set;
    }
}

/// <summary>
/// /Model,辅助类
/// </summary>
public class _Prop
{
    public _Prop()
    {
    }
    public int Y
    {
        get;
        set;
    }
    public int X
    {
        get;
        set;
    }
    public int Type
    {
        get;
        set;
    }
}
