/*
 * Builds a minimal game scene and a tree room out of bare GameObjects and fills each script's
 * inspector fields by hand. It then plays a short session by running real-time frames and sending
 * the messages that buttons, taps and collisions would send, and prints what each step leaves
 * behind. Nothing time-based happens until Run advances the frame loop, which starts new
 * behaviours and steps their waiting coroutines.
 */
using System;
using System.Linq;
using System.Threading;
using UnityEngine;

/// <summary>
/// Does the engine's part: builds the scene, runs the frames and sends NGUI's and the physics' messages.
/// </summary>
public static class Program
{
	public static void Main ()
	{
		var game = BuildGameScene();
		var room = OpenTreeRoom();
		Run(0.1f);
		// For each tree, counts the ornaments not showing the placeholder sprite, which the tests
		// expect to be the collected ones: with 8, 1 and 0 items collected this prints 8 1 0.
		Say("Open: time scale " + Time.timeScale + ", " + BaseSetting.nowScene + ", ornaments shown "
			+ string.Join(" ", new[] { room.tree1Obj, room.tree2Obj, room.tree3Obj }.Select(tree => tree.Count(sprite => sprite.spriteName != "collectionUI_Tree_Hatena")))
			+ ", tree tops " + string.Join(" ", room.treeTop.Select(top => top.active)));
		// The room's messages wait on WaitForSeconds, so this lets the delayed greeting or
		// congratulation appear before the label is read.
		Run(2.2f);
		Say("Message: " + room.messageBoxObj.GetComponentInChildren<UILabel>().text);
		// Starting at the first tree, Right, Right, Left moves the plane to x -342, then -680,
		// then back to -342.
		foreach (var button in new[] { "Right", "Right", "Left" }) {
			room.gameObject.SendMessage("Press" + button + "ScrollButton");
			Say(button + ": plane " + room.treePlaneObj.transform.localPosition.x + ", hint " + room.spMessage.text);
		}
		// Each top's collider starts disabled, and the tests expect it to be enabled when its tree
		// is complete, so the tap is sent only then.
		if (room.treeTop[0].GetComponent<BoxCollider>().enabled) {
			Say("Tap tree top");
			room.gameObject.SendMessage("OpenClearScene");
		}
		// The second room destroys itself at once, so it compares equal to null, and Instance
		// stays on the first room.
		Say("Second room removed: " + (OpenTreeRoom() == null) + ", Instance is the first: " + (CollectionController.Instance == room));
		room.gameObject.SendMessage("BackButtonAction");
		Run(0.4f);
		// Destroyed objects compare equal to null, so room == null shows that the back action
		// removed the room.
		Say("Back: time scale " + Time.timeScale + ", " + BaseSetting.nowScene + ", room gone: " + (room == null));
		var chick = new GameObject("Chick");
		GameObject.Find("MissArea").SendMessage("OnCollisionEnter", new Collision { gameObject = chick });
		Say("Chick gone: " + (chick == null) + ", message " + game.messageBoxObj.GetComponentInChildren<UILabel>().text);
	}

	// TrueArea with its GameController, top UI and message box, and the MissArea.
	public static GameController BuildGameScene ()
	{
		var trueArea = new GameObject("TrueArea");
		var game = trueArea.AddComponent<GameController>();
		game.topUI = Child(trueArea, "TopUI");
		game.messageBoxObj = MessageBox(trueArea);
		var missArea = new GameObject("MissArea");
		missArea.AddComponent<AudioSource>();
		missArea.AddComponent<Destroy>().seMissDrop = new AudioClip { name = "seMissDrop" };
		return game;
	}

	// The tree room prefab, its inspector fields set.
	public static CollectionController OpenTreeRoom ()
	{
		var room = new GameObject("TreeRoom");
		var collection = room.AddComponent<CollectionController>();
		collection.rightUI = Child(room, "RightUI");
		collection.rightScrollButton = Child(collection.rightUI, "RightScrollButton");
		collection.leftScrollButton = Child(collection.rightUI, "LeftScrollButton");
		collection.spMessage = Child(collection.rightUI, "SpMessage").AddComponent<UILabel>();
		collection.treePlaneObj = Child(room, "TreePlane");
		collection.treeTop = new GameObject[3];
		collection.tree1Obj = Tree(collection.treePlaneObj, BaseSetting.TREE1_ITEM_AMOUNT, out collection.treeTop[0]);
		collection.tree2Obj = Tree(collection.treePlaneObj, BaseSetting.TREE2_ITEM_AMOUNT, out collection.treeTop[1]);
		collection.tree3Obj = Tree(collection.treePlaneObj, BaseSetting.TREE3_ITEM_AMOUNT, out collection.treeTop[2]);
		collection.messageBoxObj = MessageBox(room);
		return collection;
	}

	// Runs frames in real time; the scripts' messages wait on the clock.
	public static void Run (float seconds)
	{
		// Each frame is given the real time since the previous frame ended, so the time Frame
		// itself takes is not counted; a zero or negative duration runs no frame.
		var end = DateTime.Now.AddSeconds(seconds);
		for (var last = DateTime.Now; last < end;) {
			Thread.Sleep(15);
			GameObject.Frame((float)(DateTime.Now - last).TotalSeconds);
			last = DateTime.Now;
		}
	}

	static void Say (string line) => Console.WriteLine(line.Replace("\n", " "));

	static GameObject Child (GameObject parent, string name)
	{
		var child = new GameObject(name);
		child.transform.parent = parent.transform;
		return child;
	}

	static GameObject MessageBox (GameObject parent)
	{
		var box = Child(parent, "MessageBox");
		Child(box, "Face").AddComponent<UISprite>();
		Child(box, "Text").AddComponent<UILabel>();
		return box;
	}

	/// <summary>
	/// Ornament i is element i of the returned array, matching saved item index i.
	/// </summary>
	static UISprite[] Tree (GameObject plane, int amount, out GameObject top)
	{
		var tree = Child(plane, "Tree");
		top = Child(tree, "TreeTop");
		top.AddComponent<BoxCollider>().enabled = false;
		top.AddComponent<TweenScale>().enabled = false;
		return Enumerable.Range(0, amount).Select(i => Child(tree, "Ornament" + i).AddComponent<UISprite>()).ToArray();
	}
}
