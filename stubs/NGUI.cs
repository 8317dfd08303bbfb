// Stand-in for NGUI, the Unity add-on that draws the game's screens: only the members the scripts
// call. Tweens do not animate: TweenPosition.Begin moves the object at once.
using UnityEngine;

public class UISprite : MonoBehaviour
{
	public string spriteName;
}

public class UILabel : MonoBehaviour
{
	public string text;
}

public class TweenScale : MonoBehaviour {}

public class TweenPosition : MonoBehaviour
{
	public static void Begin (GameObject go, float duration, Vector3 pos) { go.transform.localPosition = pos; }
}
