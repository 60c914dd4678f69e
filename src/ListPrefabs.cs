/*
 * Holds the player-name and score prefab references, with no behaviour of its own.
 */
using UnityEngine;
using UnityEngine.UI;

public class ListPrefabs : MonoBehaviour {
	public GameObject PlayerNamePrefab;
	public GameObject ScoresPrefab;
}
