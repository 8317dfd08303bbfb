/*
 * Runs the tree room collection screen. It pauses the game while open, marks each tree's ornaments
 * as collected or not from saved data, and lets the player scroll a plane between three trees.
 * When all three trees are complete, their tops become tappable, and on the first such visit a
 * congratulation message plays and the clear scene loads on top. Messages slide a box in and out
 * through chained coroutines timed on the system clock. BackButtonAction restores game speed and
 * destroys the object, and OnDestroy then hands control back to the game scene.
 */
using UnityEngine;
using System.Collections;

public class CollectionController : MonoBehaviour
{

	public GameObject rightUI;
	public GameObject rightScrollButton;
	public GameObject leftScrollButton;

	public UISprite[] tree1Obj;
	public UISprite[] tree2Obj;
	public UISprite[] tree3Obj;
	public GameObject[] treeTop;
	public GameObject treePlaneObj;

	private static bool isOrnamentComplete2Tutorial = false;
	private static bool isOrnamentCompleteTutorial = false;

	// メッセージボックス
	public GameObject messageBoxObj;

	public UILabel spMessage;

	// メッセージ("message", "face")
	private string treeRoomFirstEnterMessage = "ここは\nツリールームピヨ！\nゲットしたオーナメントが\nかざられているピヨ";
	private string ornamentCompleteMessage = "おめでとう！\nすべてのオーナメントが\nそろったピヨ";
	private string ornamentComplete2Message = "これは\n僕らからの\nプレゼントピヨ";

	private string angryFace = "piyopiyoUI_MessageBoxAngry";
	private string cryFace = "piyopiyoUI_MessageBoxCry";
	private string normalFace = "piyopiyoUI_MessageBoxNormal";
	private string sadFace = "piyopiyoUI_MessageBoxSad";

	/// <summary>
	/// Index of the tree in view, kept within 0 to 2 by the scroll handlers: 0 puts the plane at x
	/// 0, 1 at -342 and 2 at -680.
	/// </summary>
	private int selectTreeNumber = 0;
	//クラスのインスタンスを格納するための変数
	private static CollectionController instance;
	//クラスにアクセスするためのプロパティ
	public static CollectionController Instance {
		get { return instance; }
	}
	
	//Awake関数はインスタンスの初期化に使用する
	//Startより先に呼ばれる
	private void Awake(){
		//もし、インスタンス変数が空だったら
		if(instance == null){ 
			instance = this;
			// Freezes the game while the collection is open; BackButtonAction restores the speed
			// from BaseSetting.gameSpeed.
			Time.timeScale = 0;
		}else{
			// A second copy is removed at once, and OnDestroy skips its cleanup because it is not
			// the stored instance.
			Destroy(this.gameObject);
		}
	
	}


	void Start ()
	{
		Debug.Log ("CreateCollection");
		BaseSetting.nowScene = BaseSetting.SceneName.SHOP_SCENE;
		Init();
		TweenPosition.Begin(rightUI, 0.1f, new Vector3(0,0,0));
		LoadTreeItem();

		if(GameController.isTreeRoomFirstEnterTutorial == false) {
			GameController.isTreeRoomFirstEnterTutorial = true;
			StopCoroutine("MessageAutoAnimation");
			StartCoroutine("MessageAutoAnimation", new string[] { treeRoomFirstEnterMessage, normalFace });
		}
	}

	void OnDestroy()
	{
		// Only the registered instance resets the scene state and refreshes the game UI, so a
		// destroyed duplicate does not trigger it.
		if(instance != this) return;
		Resources.UnloadUnusedAssets ();
		BaseSetting.nowScene = BaseSetting.SceneName.GAME_SCENE;
		GameController.DataUpdate ();
		GameController.TopUiIn ();
	}

	private void Init ()
	{
		// All tree tops start hidden; LoadTreeItem shows only those of completed trees.
		treeTop[0].SetActiveRecursively(false);
		treeTop[1].SetActiveRecursively(false);
		treeTop[2].SetActiveRecursively(false);

		// Hides the scroll button pointing past either end; with the starting index 0 only the
		// left one is hidden.
		switch(selectTreeNumber) {
		case 0:
			leftScrollButton.SetActiveRecursively(false);
			break;
		case 1:
			break;
		case 2:
			rightScrollButton.SetActiveRecursively(false);
			break;
		}
	}

	private void LoadTreeItem ()
	{
		int completeTreeCount = 0;

		// セーブしたデータからツリー1を呼び出し
		for (int i = 0; i < BaseSetting.TREE1_ITEM_AMOUNT; i++) {
			if (BaseSetting.GetTree1Item (i) == false) {
				// Missing ornaments get the placeholder sprite, resized to 33 by 36; collected
				// ones keep their scene setup.
				tree1Obj [i].spriteName = "collectionUI_Tree_Hatena";
				tree1Obj [i].transform.localScale = new Vector3 (33, 36, 1);
			}
		}

		// ツリー1がコンプリートしていた場合
		if (BaseSetting.CheckCompleteTree1 ()) {
			treeTop [0].SetActiveRecursively (true);
			++completeTreeCount;
		}

		// セーブしたデータからツリー2を呼び出し
		for (int i = 0; i < BaseSetting.TREE2_ITEM_AMOUNT; i++) {
			if (BaseSetting.GetTree2Item (i) == false) {
				tree2Obj [i].spriteName = "collectionUI_Tree_Hatena";
				tree2Obj [i].transform.localScale = new Vector3 (33, 36, 1);
			}
		}

		// ツリー2がコンプリートしていた場合
		if (BaseSetting.CheckCompleteTree2 ()) {
			treeTop [1].SetActiveRecursively (true);
			++completeTreeCount;
		}

		// セーブしたデータからツリー3を呼び出し
		for (int i = 0; i < BaseSetting.TREE3_ITEM_AMOUNT; i++) {
			if (BaseSetting.GetTree3Item (i) == false) {
				tree3Obj [i].spriteName = "collectionUI_Tree_Hatena";
				tree3Obj [i].transform.localScale = new Vector3 (33, 36, 1);
			}
		}

		// ツリー3がコンプリートしていた場合
		if (BaseSetting.CheckCompleteTree3 ()) {
			treeTop [2].SetActiveRecursively (true);
			++completeTreeCount;
		}

		// 全て完成した場合
		if (completeTreeCount == 3) {
			treeTop [0].GetComponent<BoxCollider> ().enabled = true;
			treeTop [0].GetComponent<TweenScale> ().enabled = true;
			treeTop [1].GetComponent<BoxCollider> ().enabled = true;
			treeTop [1].GetComponent<TweenScale> ().enabled = true;
			treeTop [2].GetComponent<BoxCollider> ().enabled = true;
			treeTop [2].GetComponent<TweenScale> ().enabled = true;

			if(BaseSetting.IsClearMessage == false) {
				BaseSetting.IsClearMessage = true;
				// Marks the first-enter tutorial as done, so Start, which checks it after this
				// call, does not replace the completion message with the welcome one.
				GameController.isTreeRoomFirstEnterTutorial = true;
				// Stopping by name ends any message sequence already running before the new one
				// begins.
				StopCoroutine("MessageAutoAnimation");
				StartCoroutine("MessageAutoAnimation", new string[] { ornamentCompleteMessage, normalFace });
				StartCoroutine("WaitOpenClearScene");
			}
		}
	}

	private void PressLeftScrollButton ()
	{
		switch(selectTreeNumber) {
		case 0:
			break;
		case 1:
			selectTreeNumber = 0;
			// Each tree is about 340 units apart, e.g. tree 1 sits at -342 and tree 2 at -680, so
			// the plane slides by that amount per step.
			TweenPosition.Begin(treePlaneObj, 0.2f, new Vector3(0,0,0));
			leftScrollButton.SetActiveRecursively(false);
			break;
		case 2:
			selectTreeNumber = 1;
			TweenPosition.Begin(treePlaneObj, 0.2f, new Vector3(-342,0,0));
			rightScrollButton.SetActiveRecursively(true);
			break;
		default:
			break;
		}

		ChangeSpMessage();
	}

	private void PressRightScrollButton ()
	{
		switch(selectTreeNumber) {
		case 0:
			selectTreeNumber = 1;
			TweenPosition.Begin(treePlaneObj, 0.2f, new Vector3(-342,0,0));
			leftScrollButton.SetActiveRecursively(true);
			break;
		case 1:
			selectTreeNumber = 2;
			TweenPosition.Begin(treePlaneObj, 0.2f, new Vector3(-680,0,0));
			rightScrollButton.SetActiveRecursively(false);
			break;
		case 2:
			break;
		default:
			break;
		}

		ChangeSpMessage();
	}

	/// <summary>
	/// Sets the hint label for the tree now in view; an index outside 0 to 2 leaves the text
	/// unchanged.
	/// </summary>
	private void ChangeSpMessage() {
		switch(selectTreeNumber) {
		case 0:
			spMessage.text = "あつめるほどレベルが\n上がりやすくなるよ";
			break;
		case 1:
			spMessage.text = "あつめるほど\nひよこがはやく飛ぶよ";
			break;
		case 2:
			spMessage.text = "あつめるほど\nだいがはやくうごくよ";
			break;
		}
	}

	private IEnumerator BackButtonAction ()
	{
		Debug.Log ("DestroyCollection");
		TweenPosition.Begin(rightUI, 0.1f, new Vector3(150,0,0));
		// Speed is restored before the wait, since WaitForSeconds runs on scaled time and would
		// not finish while timeScale is 0.
		Time.timeScale = BaseSetting.gameSpeed;
		yield return new WaitForSeconds(0.3f);
		Destroy(this.gameObject);
	}

	void OpenClearScene() {
		Application.LoadLevelAdditiveAsync("ClearDisplay");
	}

	private IEnumerator WaitOpenClearScene() {
		System.DateTime timeToShowNextElement = System.DateTime.Now.AddSeconds (2);
		// Waits two seconds on the system clock, which still advances while timeScale is 0, then
		// loads the clear scene additively.
		while (System.DateTime.Now < timeToShowNextElement) {
			yield return null;
		}
		Application.LoadLevelAdditiveAsync("ClearDisplay");
	}

	/// <summary>
	/// msg holds the text at index 0 and the face sprite name at index 1; the box slides in after
	/// 0.3 seconds and starts sliding out about 6.3 seconds after the start.
	/// </summary>
	private IEnumerator MessageAutoAnimation (string[] msg)
	{
		StartCoroutine("MessageBoxIn", msg);
		
		// MessageBoxIn 待ち時間
		System.DateTime timeToShowNextElement = System.DateTime.Now.AddSeconds (6.0f);
		while (System.DateTime.Now < timeToShowNextElement) {
			yield return null;
		}
		
		StartCoroutine("MessageBoxOut");
	}
	
	private IEnumerator MessageBoxIn (string[] msg)
	{
		// 暫しまち
		System.DateTime timeToShowNextElement = System.DateTime.Now.AddSeconds (0.3f);
		while (System.DateTime.Now < timeToShowNextElement) {
			yield return null;
		}

		// Cancels a pending slide-out so an earlier sequence cannot hide this new message.
		StopCoroutine("MessageBoxOut");
		messageBoxObj.GetComponentInChildren<UISprite>().spriteName = msg[1];
		messageBoxObj.GetComponentInChildren<UILabel>().text = msg[0];
		TweenPosition.Begin(messageBoxObj, 0.5f, new Vector3(-90,-100,0));
	}
	
	private IEnumerator MessageBoxOut ()
	{
		// 暫しまち
		System.DateTime timeToShowNextElement = System.DateTime.Now.AddSeconds (0.3f);
		while (System.DateTime.Now < timeToShowNextElement) {
			yield return null;
		}
		
		// Slides the box back to x -262, away from its shown position at x -90.
		TweenPosition.Begin(messageBoxObj, 0.5f, new Vector3(-262,-100,0));
	}

}
