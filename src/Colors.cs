/*
 * Picks dot colors by level. GetColorMatrixForLevel draws a random entry from the inspector-filled
 * matrixColors array, and the range of eligible entries widens as the level rises.
 * GetColorForLevel is deterministic: it returns one of 35 fixed colors, repeating the same cycle
 * every 35 levels.
 */
using UnityEngine;

public class Colors : MonoBehaviour
{
	/// <summary>
	/// Set in the inspector. GetColorMatrixForLevel reads indices up to 14, so the array needs at
	/// least 15 entries.
	/// </summary>
	public Color[] matrixColors;

	void Start ()
	{

	}

	void Update ()
	{

	}

	public Color GetColorMatrixForLevel (int Level)
	{		

		// This is the exclusive upper bound for the random index. It starts at 5 and grows by 2
		// for each threshold passed. Level 40 passes 15 and 30 but not 45, so the bound is 9 and
		// indices 0 to 8 are possible. Levels above 75 give 15, which allows indices 0 to 14.
		int lastProvendIndex = 5;

		if (Level > 15)
			lastProvendIndex = 7;
		if (Level > 30)
			lastProvendIndex = 9;
		if (Level > 45)
			lastProvendIndex = 11;
		if (Level > 60)
			lastProvendIndex = 13;
		if (Level > 75)
			lastProvendIndex = 15;

		// The integer overload of Random.Range excludes its maximum, so lastProvendIndex itself is
		// never returned.
		int newIndex = Random.Range (0, lastProvendIndex);
		return matrixColors [newIndex];
	}



	public Color GetColorForLevel (int level)
	{
		// Wraps the level into 1 to 35, so level 71 becomes 36 and then 1. Zero or negative levels
		// pass through unchanged and fall to the default case.
		while (level > 35) {
			level = level - 35;
		}	



		switch (level) {
		case 1:
			return new Color (67.0F, 0.0F, 152.0F, 1.0F);
		
		

		case 2:
			return new Color (241.0F, 132.0F, 53.0F, 1.0F);


		case 3:
			return new Color (192.0F, 217.0F, 232.0F, 1.0F);

		case 4:
			return new Color (112.0F, 98.0F, 89.0F, 1.0F);

		case 5:
			return new Color (249.0F, 224.0F, 164.0F, 1.0F);

	

		case 6:
			return new Color (249.0F, 218.0F, 223.0F, 1.0F);
				

		case 7:
			return new Color (232.0F, 44.0F, 136.0F, 1.0F);
		

		case 8:
			return new Color (118.0F, 115.0F, 192.0F, 1.0F);

		case 9:
			return new Color (83.0F, 166.0F, 160.0F, 1.0F);

		case 10:
			return new Color (8.0F, 9.0F, 10.0F, 1.0F);


		
		case 11:
			return new Color (44.0F, 144.0F, 207.0F, 1.0F);
			

		case 12:
			return new Color (229.0F, 227.0F, 140.0F, 1.0F);
			

		case 13:
			return new Color (49.0F, 78.0F, 118.0F, 1.0F);
			

		case 14:
			return new Color (163.0F, 215.0F, 131.0F, 1.0F);
			

		case 15:
			return new Color (246.0F, 187.0F, 56.0F, 1.0F);
			

		
		
		case 16:
			return new Color (115.0F, 34.0F, 130.0F, 1.0F);
		
		

		case 17:
			return new Color (108.0F, 179.0F, 80.0F, 1.0F);
			

		case 18:
			return new Color (226.0F, 35.0F, 26.0F, 1.0F);
			
		
		case 19:
			return new Color (163.0F, 173.0F, 100.0F, 1.0F);
			

		case 20:
			return new Color (0.0F, 96.0F, 127.0F, 1.0F);
			

		case 21:
			return new Color (233.0F, 75.0F, 62.0F, 1.0F);
			
		
		case 22:
			return new Color (156.0F, 85.0F, 42.0F, 1.0F);
			

		case 23:
			return new Color (209.0F, 211.0F, 211.0F, 1.0F);
			

		case 24:
			return new Color (247.0F, 233.0F, 69.0F, 1.0F);
			

		case 25:
			return new Color (74.0F, 190.0F, 213.0F, 1.0F);
			

		case 26:
			return new Color (210.0F, 221.0F, 187.0F, 1.0F);
				

		case 27:
			return new Color (125.0F, 164.0F, 206.0F, 1.0F);
			

		case 28:
			return new Color (241.0F, 183.0F, 163.0F, 1.0F);
			

		case 29:
			return new Color (164.0F, 96.0F, 129.0F, 1.0F);			

		
		case 30:
			return new Color (160.0F, 49.0F, 35.0F, 1.0F);			

		case 31:
			return new Color (219.0F, 196.0F, 230.0F, 1.0F);			

		case 32:
			return new Color (4.0F, 68.0F, 55.0F, 1.0F);

		case 33:
			return new Color (82.0F, 48.0F, 44.0F, 1.0F);
			
		case 34:
			return new Color (235.0F, 93.0F, 190.0F, 1.0F);			

		case 35:
			return new Color (180.0F, 225.0F, 216.0F, 1.0F);

	

		



		// The three-argument Color constructor sets alpha to 1, so this gives opaque black for any
		// level outside 1 to 35.
		default:
			return new Color (0.0F, 0.0F, 0.0F);
		}

	}


}
