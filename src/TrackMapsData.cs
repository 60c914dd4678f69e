/*
 * Inspector data holding ten float arrays and ten int arrays. Each starts empty rather than null,
 * so reading Length gives zero before values are assigned.
 */
using UnityEngine;

public class TrackMapsData : MonoBehaviour {
	public float [] House0 = new float[0];
	public float [] House1 = new float[0];
	public float [] Trap2 = new float[0];
	public float [] Trap3 = new float[0];
	public float [] Trap4 = new float[0];
	public float [] BigRoom5 = new float[0];
	public float [] BigRoom6 = new float[0];
	public float [] BigRoom7 = new float[0];
	public float [] Rock8 = new float[0];
	public float [] Rock9 = new float[0];

	/// <summary>
	/// The int arrays are suffixed 0 to 9, matching the digits that end the float array names. No
	/// code here links them.
	/// </summary>
	public int [] PrefabNums0 = new int[0];
	public int [] PrefabNums1 = new int[0];
	public int [] PrefabNums2 = new int[0];
	public int [] PrefabNums3 = new int[0];
	public int [] PrefabNums4 = new int[0];
	public int [] PrefabNums5 = new int[0];
	public int [] PrefabNums6 = new int[0];
	public int [] PrefabNums7 = new int[0];
	public int [] PrefabNums8 = new int[0];
	public int [] PrefabNums9 = new int[0];

}
