/*
 * Clicking this object asks LevelSelectManager to select character mCharNum, but only while its
 * mSelectChar flag is set.
 */
using UnityEngine;

public class SelectCharacter : MonoBehaviour 
{
	public int mCharNum;
	void OnMouseDown()
	{
		if (LevelSelectManager.instance.mSelectChar)
		{
			LevelSelectManager.instance.SelectCharacter(mCharNum);
		}
	}

	void playSound_walk()
	{
		
	}
}
