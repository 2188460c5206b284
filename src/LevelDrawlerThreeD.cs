/*
 * Shows one level's marker on the map. Init sets its name, number, done mark and lock from
 * GameManager.progress, and it keeps the zone and index that Select needs. Select refuses a locked
 * level; otherwise it picks the level and opens the tank window. NeedNewPath sends the marker's
 * child truck on a new random path.
 */
using UnityEngine;
using UnityEngine.UI;
using Pathfinding;

/// <summary>
/// A level's marker on the map: its number, done and locked marks, and the truck that drives around it.
/// </summary>
public class LevelDrawlerThreeD : MonoBehaviour
{
    public Text Number;
    public GameObject Done, Locked;

    int _zone, _id;
    bool _locked;

    public void Init(int zoneIndex, int index, int levelNumber)
    {
        // Kept 1-based, as Select passes them straight to LevelsContainer.SelectLevel.
        _zone = zoneIndex + 1;
        _id = index + 1;
        // Named by the level's number, so the host's click and tap commands can find the marker as
        // "Level5".
        name = "Level" + levelNumber;
        Number.text = levelNumber.ToString();
        // With progress 3, levels 1 to 3 are done, level 4 is open, and level 5 onward is locked.
        Done.SetActive(levelNumber <= GameManager.progress);
        _locked = levelNumber > GameManager.progress + 1;
        Locked.SetActive(_locked);
    }

    public bool Select()
    {
        if (_locked)
            return false;
        LevelsContainer.I.SelectLevel(_zone, _id);
        MainMenuController.i.ScreenManager.OpenPanel(MainMenuController.i.SelectTankWindow);
        return true;
    }

    public void NeedNewPath()
    {
        MoveObject truck = GetComponentInChildren<MoveObject>();
        // The truck's GetNextPath is called once the random path of searchLength from the marker
        // is ready.
        truck.seeker.StartPath(RandomPath.Construct(transform.position, truck.searchLength), truck.GetNextPath);
    }
}
