using UnityEngine;

[System.Serializable]
public class GameController : MonoBehaviour {
	public GameObject ball;
	[System.NonSerialized]
	public static bool isreplay = false ;
	[System.NonSerialized]
	public static bool showReplyCams = false ;
	[System.NonSerialized]
	public static int score = 0 ;

	private bool isResult;

	/// <summary>
	/// score is static, so each game scene starts it again from 0.
	/// </summary>
	virtual public void Start () {
		score = 0;
	}

	/// <summary>
	/// HowBouncy raises a result after Update, so it is noted here in the frame where
	/// ModeController's Update sees it, and only then scored in LateUpdate.
	/// </summary>
	virtual public void Update () {
		isResult = HowBouncy.isgoal || HowBouncy.istarget || HowBouncy.miss;
	}

	/// <summary>
	/// Adds the shot's points as the popups name them, ends the mode's first-play picture and
	/// resets the ball's HowBouncy so the next shot counts.
	/// </summary>
	virtual public void LateUpdate () {
		if(!(isResult))
			return;
		if(HowBouncy.istarget)
			score += HowBouncy.small ? 1000 : (HowBouncy.med ? 500 : 100);
		else if(HowBouncy.isclok)
			score += 10;
		else if(HowBouncy.isgoal)
			score += 20;

		if(Constants.CURRENT_MODE.Equals("TimeAttackMode"))
			PlayerPrefs.SetInt("time_attack_mode", 1);
		else if(Constants.CURRENT_MODE.Equals("TargetMode"))
			PlayerPrefs.SetInt("target_mode", 1);
		else if(Constants.CURRENT_MODE.Equals("RandomMode"))
			PlayerPrefs.SetInt("random_mode", 1);

		ball.GetComponent<HowBouncy>().Start();
		isResult = false;
	}
}
