/*
 * Static scoring state for a run, which StaticText.UpdateText shows on screen.
 */
using UnityEngine;

public static class PointsSystem
{
	public static int Score;
	public static int TotalScore;
	public static float Health = 1f;
	public static int PointsBonus = 1;
	public static int Combo;
}
