/*
 * On any collision, plays the miss sound scaled by the effect volume, destroys the colliding
 * object and reports a miss to the GameController on TrueArea.
 */
using UnityEngine;

public class Destroy : MonoBehaviour
{	
	public AudioClip seMissDrop;
	private GameController mainScript;
	
	void Start ()
	{
		mainScript = GameObject.Find("TrueArea").GetComponent<GameController>();
	}
	
	void Update ()
	{
	}
	
	void OnCollisionEnter (Collision collision)
	{
		if (collision != null) {
			audio.PlayOneShot(seMissDrop, 0.2f * BaseSetting.SeVolume);
			Destroy(collision.gameObject);
			mainScript.MissDropMessage();
		}
	}
}
