/*
 * Keeps the last awakened controller in a static field, which the static TopUiIn uses to slide the
 * top UI back to the origin, so calling TopUiIn before any Awake throws NullReferenceException.
 * MissDropMessage shows the crying face and the fall message.
 */
using UnityEngine;

/// <summary>
/// The game's controller, on the object named "TrueArea".
/// </summary>
public class GameController : MonoBehaviour
{
	public static bool isTreeRoomFirstEnterTutorial = false;

	public GameObject topUI;

	// メッセージボックス
	public GameObject messageBoxObj;

	private string missDropMessage = "あっ！\nひよこが\nおちちゃったピヨ";
	private string cryFace = "piyopiyoUI_MessageBoxCry";

	private static GameController instance;

	void Awake ()
	{
		instance = this;
	}

	public static void DataUpdate ()
	{
		PlayerPrefs.Save();
	}

	public static void TopUiIn ()
	{
		TweenPosition.Begin(instance.topUI, 0.1f, new Vector3(0,0,0));
	}

	public void MissDropMessage ()
	{
		messageBoxObj.GetComponentInChildren<UISprite>().spriteName = cryFace;
		messageBoxObj.GetComponentInChildren<UILabel>().text = missDropMessage;
		TweenPosition.Begin(messageBoxObj, 0.5f, new Vector3(-90,-100,0));
	}
}
