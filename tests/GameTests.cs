/*
 * Each test starts from a game scene built in the constructor, with every tree fully collected and
 * the clear message unseen. It then opens tree rooms and drives them with Program.Run and
 * SendMessage. Results are read from labels, sprites, transforms and captured console output.
 * PlayerPrefs values and the scripts' statics persist between tests, so the constructor resets
 * them, and Dispose destroys every leftover room, miss area and controller object.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// One class, so the tests run one at a time over the scripts' static state.
public class GameTests : System.IDisposable
{
	readonly StringWriter output = new StringWriter();
	readonly GameController game;

	public GameTests ()
	{
		// The stub prints scene loads and sounds to the console, so tests assert on this captured
		// text.
		System.Console.SetOut(output);
		Time.timeScale = 1;
		// The greeting test sets this to false and expects the greeting, while the other tests
		// start with it true.
		GameController.isTreeRoomFirstEnterTutorial = true;
		Collect(8, 8, 8);
		PlayerPrefs.SetInt("IsClearMessage", 0);
		game = Program.BuildGameScene();
	}

	public void Dispose ()
	{
		// Find returns only the first match, so the loop repeats until no object with that name is
		// left.
		foreach (var name in new[] { "TreeRoom", "MissArea", "TrueArea" })
			for (GameObject obj; (obj = GameObject.Find(name)) != null;) Object.Destroy(obj);
	}

	static void Collect (params int[] collected)
	{
		// Each count marks that many leading items as collected: Collect(8, 1, 0) gives all of
		// tree 1, only item 0 of tree 2 and none of tree 3.
		for (int tree = 1; tree <= 3; tree++)
			for (int i = 0; i < 8; i++) PlayerPrefs.SetInt("Tree" + tree + "Item" + i, i < collected[tree - 1] ? 1 : 0);
	}

	static CollectionController Open ()
	{
		var room = Program.OpenTreeRoom();
		// One short run is enough for the first frame to call Start on the room's behaviours.
		Program.Run(0.05f);
		return room;
	}

	static string Text (GameObject box) => box.GetComponentInChildren<UILabel>().text;

	static string Face (GameObject box) => box.GetComponentInChildren<UISprite>().spriteName;

	[Fact]
	public void OpeningShowsCollectedOrnamentsAndGreetsOnFirstVisit ()
	{
		Collect(8, 1, 0);
		GameController.isTreeRoomFirstEnterTutorial = false;
		var room = Open();
		// An open room is expected to pause the game and switch to the shop scene, and the left
		// button is hidden at the first tree.
		Assert.Equal((0, BaseSetting.SceneName.SHOP_SCENE, false), (Time.timeScale, BaseSetting.nowScene, room.leftScrollButton.active));
		Assert.Equal(new Vector3(0, 0, 0), room.rightUI.transform.localPosition);
		// A collected ornament keeps its sprite name null, while a missing one gets the
		// placeholder sprite scaled to 33 by 36.
		Assert.Null(room.tree2Obj[0].spriteName);
		Assert.Equal("collectionUI_Tree_Hatena", room.tree2Obj[1].spriteName);
		Assert.Equal(new Vector3(33, 36, 1), room.tree2Obj[1].transform.localScale);
		Assert.Equal(new[] { true, false, false }, room.treeTop.Select(top => top.active));
		Assert.Null(Text(room.messageBoxObj));
		Program.Run(0.4f);
		Assert.Contains("ツリールーム", Text(room.messageBoxObj));
		Assert.Equal("piyopiyoUI_MessageBoxNormal", Face(room.messageBoxObj));
	}

	[Fact]
	public void CompleteTreesCongratulateAndOpenTheClearSceneOnce ()
	{
		var room = Open();
		// With all trees complete, every top must be both tappable and animated.
		Assert.All(room.treeTop, top => Assert.True(top.GetComponent<BoxCollider>().enabled && top.GetComponent<TweenScale>().enabled));
		Program.Run(2.1f);
		Assert.Contains("おめでとう", Text(room.messageBoxObj));
		Assert.Contains("ClearDisplay", output.ToString());
		// The first room has marked the clear message as seen, so a second room opened with the
		// same data must not load ClearDisplay again.
		Object.Destroy(room.gameObject);
		output.GetStringBuilder().Clear();
		Open();
		Program.Run(2.1f);
		Assert.DoesNotContain("ClearDisplay", output.ToString());
	}

	[Fact]
	public void TappingATreeTopOpensTheClearScene ()
	{
		PlayerPrefs.SetInt("IsClearMessage", 1);
		Open().gameObject.SendMessage("OpenClearScene");
		Assert.Contains("LoadLevelAdditiveAsync ClearDisplay", output.ToString());
	}

	[Fact]
	public void ScrollingMovesThePlaneBetweenTheThreeTrees ()
	{
		var room = Open();
		// Left at the first tree keeps x at 0, and Right at the third tree keeps x at -680; the
		// steps between trees are 342 and then 338.
		foreach (var (button, x, hint) in new[] { ("Left", 0, "レベル"), ("Right", -342, "ひよこ"), ("Right", -680, "だい"), ("Right", -680, "だい"), ("Left", -342, "ひよこ"), ("Left", 0, "レベル") }) {
			room.gameObject.SendMessage("Press" + button + "ScrollButton");
			Assert.Equal(x, room.treePlaneObj.transform.localPosition.x);
			Assert.Contains(hint, room.spMessage.text);
			Assert.Equal((x != -680, x != 0), (room.rightScrollButton.active, room.leftScrollButton.active));
		}
	}

	[Fact]
	public void BackClosesTheRoomAndResumesTheGame ()
	{
		// With the file gone, its reappearance shows that the back action saved PlayerPrefs.
		File.Delete("PlayerPrefs.txt");
		// Moving the top UI away lets the test see it return to the origin.
		game.topUI.transform.localPosition = new Vector3(0, 100, 0);
		var room = Open();
		room.gameObject.SendMessage("BackButtonAction");
		Assert.Equal(new Vector3(150, 0, 0), room.rightUI.transform.localPosition);
		Assert.Equal(BaseSetting.gameSpeed, Time.timeScale);
		Program.Run(0.4f);
		// The room is removed only after the run, which shows that removal is delayed.
		Assert.True(room == null && CollectionController.Instance == null && File.Exists("PlayerPrefs.txt"));
		Assert.Equal(BaseSetting.SceneName.GAME_SCENE, BaseSetting.nowScene);
		Assert.Equal(new Vector3(0, 0, 0), game.topUI.transform.localPosition);
		Assert.True(Open() != null);
	}

	[Fact]
	public void ASecondRoomRemovesItself ()
	{
		var first = Open();
		// The duplicate destroys itself at once, and the scene stays the shop.
		Assert.True(Program.OpenTreeRoom() == null && BaseSetting.nowScene == BaseSetting.SceneName.SHOP_SCENE);
		Assert.Same(first, CollectionController.Instance);
	}

	[Fact]
	public void AFallenChickIsDestroyedWithSoundAndMessage ()
	{
		Program.Run(0.05f);
		var missArea = GameObject.Find("MissArea");
		// A null collision must produce no sound and no output.
		missArea.SendMessage("OnCollisionEnter", null);
		Assert.Equal("", output.ToString());
		var chick = new GameObject("Chick");
		missArea.SendMessage("OnCollisionEnter", new Collision { gameObject = chick });
		Assert.Contains("PlayOneShot seMissDrop 0.2", output.ToString());
		Assert.True(chick == null);
		Assert.Equal("piyopiyoUI_MessageBoxCry", Face(game.messageBoxObj));
		Assert.Contains("ひよこ", Text(game.messageBoxObj));
	}
}
