/*
 * Two public static bools, both false at start, kept out of serialization.
 */
using UnityEngine;

[System.Serializable]
public class RayCastTest : MonoBehaviour {
	[System.NonSerialized]
	public static bool isGamePausedCSharp = false ;
	[System.NonSerialized]
	public static bool isGameOverCSharp = false ;
}
