/*
 * Plays clip through the object's AudioSource when a Ball-tagged collider hits it or anything
 * enters its trigger, provided the SOUND preference is "ON". isTriggered then blocks further plays
 * for two seconds.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class HitSound : MonoBehaviour {
		public AudioClip clip;
		public bool isTriggered;

		virtual public IEnumerator OnCollisionEnter (Collision collision) {
		// A ball collision is also skipped while the source is still playing.
		if((collision.transform.tag)=="Ball" && !( GetComponent< AudioSource >().isPlaying) && !(isTriggered)) {
			Debug.Log ("OnCollisionEnter Called");
			if(!(isTriggered))
			{
				if(PlayerPrefs.GetString(Constants.SOUND).Equals("ON"))
				GetComponent< AudioSource >().PlayOneShot (clip);
				isTriggered = true;
			}
			yield return new WaitForSeconds (2);
			isTriggered = false;
		}
	}
	virtual public IEnumerator OnTriggerEnter (Collider other) {
		Debug.Log ("OnTriggerEnter Called");
		if(!(isTriggered))
		{
			if(PlayerPrefs.GetString(Constants.SOUND).Equals("ON"))
			GetComponent< AudioSource >().PlayOneShot (clip);
			isTriggered = true;
		}
		yield return new WaitForSeconds (2);
		isTriggered = false;
	}

	virtual public void Main () {
	}
}
