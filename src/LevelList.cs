/*
 * Serializable data for levels: a list of levels, each with an id, a ball count and nodes carrying
 * color, life, position and id.
 */
using System.Collections.Generic;
using UnityEngine;
[System.Serializable]
public class LevelList
{
    public List<LevelInfo> LevelInfoList { get; set; }
}
[System.Serializable]
public class LevelInfo
{
    public int LevelId { get; set; }
    public List<Node> Node { get; set; }

    public int BallCount { get; set; }
}
[System.Serializable]
public class Node
{
    public float Color { get; set; }
    public int Life { get; set; }
    public Vector3 Pos { get; set; }
    public int Id { get; set; }
}
