/*
 * Holds the puzzle type and difficulty that protaMovement reads from a door.
 */
using UnityEngine; 
[System.Serializable]
public class portaNextPuzzle : MonoBehaviour
{	public TipoPuzzle kindOfLevel;
	public float difficulty;
}
