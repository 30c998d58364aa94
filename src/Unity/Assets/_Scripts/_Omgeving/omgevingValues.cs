/*
 * Holds a tile's building, road and environment settings from the Inspector and normalises them in
 * Awake.
 */
using UnityEngine;

public class omgevingValues : MonoBehaviour {

	//building values
	public int shape;					//type
	public bool[,] bouwGrond = new bool[8, 8];	//8/8 gr

	public BooleanList[] hokjesLijst;

	//roads values
	public bool[] connectedTo;
	public int[] connectedTo2;

	//environment values
	public bool notAvailable;
	public bool omgeving;

	// Use this for initialization
	void Awake () {

		// Both road arrays need at least four entries; a connected side becomes 1, but an existing
		// 2 is kept.
		for (int i = 0; i < 4; i++) {
			if(connectedTo[i])
				if(connectedTo2[i] != 2)
					connectedTo2[i] = 1;
		}
			
			if (!omgeving) {
				for (int i = 0; i < 8; i++) {
					for (int j = 0; j < 8; j++) {
						// Unity cannot serialize bool[,], so the grid is copied from eight rows of
						// at least eight flags each.
						bouwGrond [i, j] = hokjesLijst [i].hokje [j];
					}
				}
			}
		
	}
	
	[System.Serializable]
	public class BooleanList{
		public bool[] hokje; 
	}
}
