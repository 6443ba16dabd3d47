/*
 * Holds an integer index on a scene object, read and set through GetIndex and SetIndex.
 */
using UnityEngine.UI;
using UnityEngine;

public class SpawnLocation : MonoBehaviour
{
    public int spawnIndex;

	void Start ()
    {
		
	}
	
    public void SetIndex(int index)
    {
        spawnIndex = index;
    }

    public int GetIndex()
    {
        return spawnIndex;
    }
}
