/*
 * Holds a level name for a house object; it is empty by default.
 */
using UnityEngine;

public class House : MonoBehaviour
{
	public string levelName = "";
}
