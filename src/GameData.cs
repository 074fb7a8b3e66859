/*
 * Static fields shared across the game with no instance state; roleIndexs starts as an empty list.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameData
{
    public static List<int> roleIndexs = new List<int>();
    public static int RoleIndex;
    public static int MaxGameScore;
    public static int GameToken;
}
