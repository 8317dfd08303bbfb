using UnityEngine;

/// <summary>
/// Holds the drop sound clip; it has no behaviour of its own.
/// </summary>
public class DropSoundController : MonoBehaviour {

	public AudioClip seHiyokoDrop;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
