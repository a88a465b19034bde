using UnityEngine;

public class Constants {
	// PlayerPrefs keys of the sound and music settings, saved as "ON" or "OFF".
	public const string SOUND = "Sound";
	public const string MUSIC = "Music";

	[System.NonSerialized]
	public static bool SHOULD_SKIP = false ;
	// "TimeAttackMode", "TargetMode" or "RandomMode", chosen in the main menu.
	[System.NonSerialized]
	public static string CURRENT_MODE = "" ;
}
