/*
 * Holds the current scene, the tree sizes and the game speed as statics, and reads or writes saved
 * progress through PlayerPrefs keys. The per-tree methods only pass the tree number 1, 2 or 3 to
 * GetTreeItem and CheckCompleteTree.
 */
using UnityEngine;

/// <summary>
/// The game's settings and the player's saved data, kept in PlayerPrefs.
/// </summary>
public class BaseSetting
{
	public enum SceneName { GAME_SCENE, SHOP_SCENE }

	public static SceneName nowScene = SceneName.GAME_SCENE;

	public const int TREE1_ITEM_AMOUNT = 8;
	public const int TREE2_ITEM_AMOUNT = 8;
	public const int TREE3_ITEM_AMOUNT = 8;

	// 通常のゲーム速度
	public static float gameSpeed = 1;

	public static float SeVolume {
		get { return PlayerPrefs.GetFloat("SeVolume", 1); }
	}

	public static bool IsClearMessage {
		get { return PlayerPrefs.GetInt("IsClearMessage", 0) == 1; }
		set { PlayerPrefs.SetInt("IsClearMessage", value ? 1 : 0); }
	}

	public static bool GetTree1Item (int i) { return GetTreeItem(1, i); }
	public static bool GetTree2Item (int i) { return GetTreeItem(2, i); }
	public static bool GetTree3Item (int i) { return GetTreeItem(3, i); }

	public static bool CheckCompleteTree1 () { return CheckCompleteTree(1, TREE1_ITEM_AMOUNT); }
	public static bool CheckCompleteTree2 () { return CheckCompleteTree(2, TREE2_ITEM_AMOUNT); }
	public static bool CheckCompleteTree3 () { return CheckCompleteTree(3, TREE3_ITEM_AMOUNT); }

	// "Tree<n>Item<i>" is 1 once collected
	private static bool GetTreeItem (int tree, int i)
	{
		// For example, tree 2 item 5 reads key "Tree2Item5"; a missing key or any value other than
		// 1 counts as not collected.
		return PlayerPrefs.GetInt("Tree" + tree + "Item" + i, 0) == 1;
	}

	private static bool CheckCompleteTree (int tree, int amount)
	{
		// Stops at the first missing item; an amount of 0 counts as complete.
		for (int i = 0; i < amount; i++) {
			if (GetTreeItem(tree, i) == false) {
				return false;
			}
		}
		return true;
	}
}
