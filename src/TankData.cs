/*
 * Plain data holders: Rank is one ranking row, and TankParcel holds a tank's name and stats.
 */
using UnityEngine;

// 랭킹패널에 쓰일 팀원 정보
public class Rank {
	public int rank;
	public string name;
	public string tank;
	public Nations nation;
	public float score;
	public int idx;
}

public class TankParcel {
	public string name;
	public int power;
	public int armor;
	public int coolTime;
}
