using UnityEngine;

/// <summary>
/// The current profile: its name, total score and one flag a track (0 - not done, 1 - done).
/// Punk is tracks 0-2, Grunge 3-4, Heavy Metal 5-7 and Alternative 8.
/// </summary>
public static class PlayerInfo
{
	public static string Name = string.Empty;
	public static int TotalScore;
	public static int[] ProgressTrack = new int[9];
}
