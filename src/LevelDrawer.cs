/*
 * Draws one level tile in the menu and handles selecting it. Start looks up the LevelEntity by
 * zone and id and subscribes Redraw to progress changes. OnDestroy removes that subscription
 * again. Draw fills the text and image and sets the entity's Done flag from the player's progress.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class LevelDrawer : MonoBehaviour {

	public int LevelId;
	public int Zone = 1;

	[Header("Display settings")]
	public Text LevelName;
	public Text LevelType;
	public Image LevelImage;
	public GameObject Done;

	LevelEntity le;

	void Start () {
		// LevelsContainer.I must already exist, because both the lookup and the subscription
		// dereference it.
		le = LevelsContainer.I.GetLevel (Zone, LevelId);
		LevelsContainer.I.OnProgressChanged += Redraw;
		Draw ();
	}

	public void Load(){
		LevelsContainer.I.LoadLevel (Zone, LevelId);
	}

	public void Select(){
		// Levels more than one step past the player's progress are locked. Example: with progress
		// 3, a level whose progress is 4 opens but 5 does not.
		if (LevelsContainer.getProgress (Zone, LevelId) > GameManager.progress + 1)
			return;

		LevelsContainer.I.SelectLevel (Zone,LevelId);
		MainMenuController.i.ScreenManager.OpenPanel(MainMenuController.i.SelectTankWindow);
	}

	void Redraw(int zone, int progress){
		Draw ();
	}

	/// <summary>
	/// Unity calls OnEnable before Start on the first enable, when le is still null. So only later
	/// enables redraw here.
	/// </summary>
	void OnEnable(){
		if (le != null)
			Draw ();  
	}
	void OnDestroy(){
		// Prevents the container from calling Redraw on a destroyed tile.
		LevelsContainer.I.OnProgressChanged -= Redraw;
	}

	public void Draw(){
		LevelName.text = le.Name;
		LevelType.text = le.Type.ToString ();
		LevelImage.sprite = le.Image;
		// Writes Done back to the shared entity. With progress 3, level 3 counts as done and level
		// 4 does not.
		le.Done = GameManager.progress >= LevelsContainer.getProgress (Zone, LevelId);
		Done.SetActive (le.Done);
	}
}
