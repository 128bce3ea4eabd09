/*
 * Same 7 by 5 layout as MatrixBuilder. Row height is (Screen.height − 40) / 8.5, and the column
 * width uses integer division, so 750 / 6 gives 125. resetPositions only clears MatrixOccupied and
 * leaves the positions unchanged.
 */
using UnityEngine;

public class MatrixBuilderIntro : MonoBehaviour {
	public Rect[,] MatrixPositions;
	public bool[,] MatrixOccupied;

	void Awake () {
		float height = (Screen.height - 40) / 8.5f;
		float width = Screen.width / 6;
		MatrixPositions = new Rect[7, 5];
		MatrixOccupied = new bool[7, 5];
		float currH = height * 1.5f - 40f;
		float currW = width;

		//0,0 --> in alto a sinistra
		//6,4 --> in basso a destra
		for(int row = 0; row<7; row++) {
			currW = width * .5f;
			for(int column = 0; column < 5; column++) {
				MatrixPositions[row, column] = new Rect(currW, currH, width, width);
				MatrixOccupied[row, column] = false;
				currW += width;
			}
			currH += height;
		}
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void resetPositions () {
		for(int i = 0; i<7; i++) {
			for(int j = 0; j<5; j++) {
				MatrixOccupied[i, j] = false;
			}
		}
	}
}
