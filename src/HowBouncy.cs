/*
 * Sets the collider's bounciness and classifies where the ball ends up: keeper or miss, a sized
 * target, the goal, or a clock. The static flags and counters are shared with ModeController,
 * which reads miss, istarget and isclok in Update. Start clears the counters and those outcome
 * flags. Each branch counts its outcome and acts only on the first one. It shows a popup unless
 * GameController.isreplay is set, then raises its flag two seconds later. A counted goal, target
 * or clock blocks the other outcomes, while misses block none.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class HowBouncy : MonoBehaviour {	
	public float bounciness;
	[System.NonSerialized]
	public static bool isgoal= false ;
	[System.NonSerialized]
	public static bool miss= false ;
	[System.NonSerialized]
	public static bool istarget = false ;
	[System.NonSerialized]
	public static bool isclok = false ;

	private GameObject tempBall;
	public GameObject ball;
	[System.NonSerialized]
	public static bool small = false ;
	[System.NonSerialized]
	public static bool med = false ;
	[System.NonSerialized]
	public static bool large = false ;
	[System.NonSerialized]
	public static int tar_count = 0 ;
	[System.NonSerialized]
	public static int mis_count = 0 ;
	[System.NonSerialized]
	public static int gol_count = 0 ;
	[System.NonSerialized]
	public static int clok_count = 0 ;

	public GameObject golpopup;
	public GameObject misspopup;
	
	public GameObject hundred_popup;
	public GameObject fhundred_popup;
	public GameObject tenhundred_popup;
	public GameObject tenpopup;
	public GameObject twentypopup;

	virtual public void Start () {
		
	isgoal = false;
	miss= false;
	istarget = false;
	isclok = false;
	tar_count = 0;
	mis_count = 0;
	gol_count = 0;
	clok_count = 0;
	
	// Reading Collider.material gives this collider its own material instance, so the change
	// leaves the shared asset alone.
	if(GetComponent<Rigidbody>() != null)
			GetComponent<Rigidbody>().GetComponent<Collider>().material.bounciness = bounciness;
		else
			GetComponent<Collider>().material.bounciness = bounciness;
		
	}

	virtual public IEnumerator OnCollisionEnter (Collision collision) {
		if((collision.collider.tag)=="Keeper" || (collision.gameObject.name)=="Cylinder001"){
			print("ball collision with "+collision.collider.tag);
			// Hitting the keeper or Cylinder001 divides the ball's velocity by six, so 12 becomes
			// 2.
			GetComponent<Rigidbody>().velocity = GetComponent<Rigidbody>().velocity/6;
			if(gol_count<=0 && clok_count<=0 && tar_count<=0)
			{mis_count++;
			// mis_count can pass one, and later misses only increment it.
			if(mis_count <= 1)
			{
				
			if(!(GameController.isreplay))
			Instantiate(misspopup);
		yield return new WaitForSeconds (2);
			miss = true;
		}
		}
	}
}
	
	virtual public IEnumerator OnTriggerEnter (Collider other) {
		
	if((other.gameObject.name)=="Keeper" || (other.gameObject.name)=="miss")
	{
		if(gol_count<=0 && clok_count<=0 && tar_count<=0)
		{mis_count++;
			if(mis_count <= 1)
			{
				
			if(!(GameController.isreplay))
			Instantiate(misspopup);
		yield return new WaitForSeconds (2);
			miss = true;
		}
		}
	}
		else if((other.gameObject.name)=="TargetLarge" || (other.gameObject.name)=="TargetSmall" || (other.gameObject.name)=="TargetMedium" )
		{
		if(gol_count<=0 && clok_count<=0)
		{tar_count++;
			if(tar_count <= 1)
			{
			// This replay check guards the whole if/else chain below. During a replay no popup
			// appears and small, med and large keep their values, though istarget is still raised.
			if(!(GameController.isreplay))
			if((other.gameObject.name)=="TargetLarge")
			{
				Instantiate(hundred_popup);
				small = false;
				med = false;
				large = true;
			}
			else if ((other.gameObject.name)=="TargetSmall"){
				Instantiate(tenhundred_popup);
				small = true;
				med = false;
				large = false;
				
			}
			else if((other.gameObject.name)=="TargetMedium" )
			{
				Instantiate(fhundred_popup);
				small = false;
				med = true;
				large = false;
			}
		yield return new WaitForSeconds (2);
			istarget = true;
		}
		}
		}else if((other.gameObject.name)=="Goal" && tar_count<=0 && clok_count<=0)
		{gol_count++;
			if(gol_count <= 1)
			{
			if(!(GameController.isreplay))
			Instantiate(golpopup);
		yield return new WaitForSeconds (2);
			isgoal = true;
		}
		}else if((other.gameObject.name)=="TargetClock" || (other.gameObject.name)=="Plus_ten" )
		{
		if(gol_count<=0 && tar_count<=0)
		{clok_count++;
			if(clok_count <= 1)
			{
			// TargetClock and Plus_ten share tenpopup.
			if(!(GameController.isreplay))
			Instantiate(tenpopup);
		yield return new WaitForSeconds (2);
			// A clock or Plus_ten hit raises both isclok and isgoal.
			isclok = true;
			isgoal = true;
		}
		}
		}
	}

	virtual public void Main () {
	}
}
