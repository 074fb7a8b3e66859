/*
 * Row of the zombie spawn table filled by CreateZombieDataLoad; Zombie holds a list of integers.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;
public class CreateZombieData
{
	public int ID;
    public int Index;
    public int Min;
    public int Max;
    public int Next;
    public int Num;
    public List<int> Zombie;
}
