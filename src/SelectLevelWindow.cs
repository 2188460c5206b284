/*
 * Builds the level-select map at runtime. Init places ground tiles and level markers from left to
 * right along a shared x cursor, sets up every MoveObject, gives SelectLevelCamera its x limits
 * and refreshes the money label. Each unlocked zone takes three ground widths holding 4, 4 and 2
 * markers, and the third tile is a border mixing this zone's materials with the next zone's. The
 * first zone locked by progress gets a single tile with 4 markers and ends the layout.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using UnityEngine.UI;
using Pathfinding;

public class SelectLevelWindow : MonoBehaviour {
    public Text MoneyLabel;
    [Header("Environment and Drawlers")]
    public GameObject sceneContainer;
    public GameObject playerTankPrefab, levelDrawlerPrefab;
    public float groundWidth;
    public GameObject groundBorderPrefab, groundStandardPrefab, darkZonePrefab;
    public Transform BaseGround;
    [Serializable]
    public struct ZoneMaterials
    {
        public Material[] materials;
    }
    [SerializeField]
    public List<ZoneMaterials> zonesMaterials = new List<ZoneMaterials>();

    /// <summary>
    /// _groundCreatorCursor is the x of the next ground tile and grows by groundWidth per placed
    /// tile; _drawlerCreatorCursor restarts on each tile.
    /// </summary>
    float _groundCreatorCursor, _drawlerCreatorCursor;
    public float drawlerOffset = 70f;
    Material[] _currZoneMaterials;

    [Header("Tanks")]
    public Transform tankMovePefab;
    public int countTankMax;
	public AstarPath astar;
    public static GridGraph gg;

    public float groundCreatorCursor { get { return _groundCreatorCursor; } }
    
	// Use this for initialization
	void Start () {
    }

    public void Init()
    {
        CreateGrounds();
        var moveObjects = FindObjectsOfType<MoveObject>();

        foreach (var e in moveObjects)
        {
            e.Setup();
        }

        SetupLimiters();
        RefreshMoneyLabel();
        Resources.UnloadUnusedAssets();
        System.GC.Collect();        
    }

    public void RefreshMoneyLabel()
    {
        MoneyLabel.text = GameManager.Moneys.ToString();
    }

    void SetupLimiters()
    {
        // The left limit is the first marker's x (drawlerOffset 70 gives 35); the right limit is
        // the middle of the tile at the final ground cursor.
        GetComponent<SelectLevelCamera>().limiterPosX = new Vector2(drawlerOffset / 2, _groundCreatorCursor + (groundWidth / 2));
        
    }

    
    void CreateGrounds()
    {

        for (int i = 0; i < LevelsContainer.I.Zones.Count; i++)
        {
            // Zone i holds levels numbered from i*10+1, so zone 0 has 1–10 and zone 1 has 11–20.
            var firstLevel = i * 10 + 1;

            // A zone is locked when its first level is more than two past progress: with zone 1's
            // level 11, progress 9 unlocks it and progress 8 locks it.
            bool lockZone = firstLevel > GameManager.progress + 2;

            if (lockZone)
            {
                CreateStandardGround(i);
                CreateDrawlers(i, 0, 4);
                // The locked tile does not advance the cursor, and return skips the closing tile
                // after the loop.
                return;
            }
            
            

            for (int j = 0; j < 2; j++)
            {
                CreateStandardGround(i);
                CreateDrawlers(i, j * 4, 4);

                _groundCreatorCursor += groundWidth;
            }


            CreateBorderGround(i);
            CreateDrawlers(i, 8, 2);

            _groundCreatorCursor += groundWidth;

            

        }
        // Reached only when no zone is locked: a plain tile with the last zone's materials closes
        // the map.
        CreateStandardGround(LevelsContainer.I.Zones.Count - 1);
    }

    void CreateStandardGround(int zoneN) {
        GameObject go = Instantiate(groundStandardPrefab, new Vector3(_groundCreatorCursor, 0, 0), Quaternion.identity);
        go.transform.parent = sceneContainer.transform;
        go.transform.localScale = Vector3.one;
        go.transform.localPosition = new Vector3(go.transform.localPosition.x, 0, 0);
        Material[] mat = zonesMaterials[zoneN].materials;
        MeshRenderer mr = go.transform.GetChild(0).GetComponent<MeshRenderer>();
        mr.materials = mat;
    }

    void CreateBorderGround(int zoneN) {
        GameObject go = Instantiate(groundBorderPrefab, new Vector3(_groundCreatorCursor, 0, 0), Quaternion.identity);
        go.transform.parent = sceneContainer.transform;
        go.transform.localScale = Vector3.one;
        go.transform.localPosition = new Vector3(go.transform.localPosition.x, 0, 0);
        
        Material[] mat, matOp, matAll;

        mat = zonesMaterials[zoneN].materials;
        // Uses the next zone's materials, or this zone's again for the last entry.
        matOp = (zoneN+1) > (zonesMaterials.Count-1) ? zonesMaterials[zoneN].materials : zonesMaterials[zoneN +1].materials;
        // Seven slots: 0–3 from this zone and 4–6 from the next zone's entries 3, 2 and 0, so each
        // zone needs at least four materials.
        matAll = new Material[7];

        matAll[0] = mat[0];
        matAll[1] = mat[1];
        matAll[2] = mat[2];
        matAll[3] = mat[3];
        matAll[4] = matOp[3];
        matAll[5] = matOp[2];
        matAll[6] = matOp[0];

        MeshRenderer mr = go.transform.GetChild(0).GetComponent<MeshRenderer>();
        mr.materials = matAll;
    }

    void CreateDarkZone()
    {
        GameObject go = Instantiate(darkZonePrefab, new Vector3(_groundCreatorCursor, 0, 0), Quaternion.identity);
        go.transform.parent = sceneContainer.transform;
        go.transform.localScale = Vector3.one;
        go.transform.localPosition = new Vector3(go.transform.localPosition.x, 0, 0);
    }

    void CreateDrawlers(int zoneN, int startLvl, int countLvl)
    {
        var zone = LevelsContainer.I.Zones[zoneN];

        int maxLvl = startLvl + countLvl;
        // First level number on this tile: zone 1 with startLvl 4 gives 15.
        int currLvl = zoneN * 10 + 1 + startLvl;

        // Markers start half a spacing into the tile: a cursor of 0 and an offset of 70 give 35,
        // 105, 175 and 245.
        _drawlerCreatorCursor = _groundCreatorCursor + drawlerOffset/2f;
        for (int i = startLvl; i < maxLvl; i++)
        {
            
            Vector3 pos = new Vector3(_drawlerCreatorCursor, sceneContainer.transform.position.y, sceneContainer.transform.position.z);

            GameObject go = Instantiate(levelDrawlerPrefab, Vector3.zero, Quaternion.identity);
			
			go.transform.SetParent (sceneContainer.transform);
			//Set Prefab position
			go.transform.position = pos;
			//set Prefab scale
			go.transform.localScale = new Vector3 (37f, 37f, 37f);
			//Init LevelDrawlet script
            LevelDrawlerThreeD drawScript = go.GetComponent<LevelDrawlerThreeD>();

            // i indexes the zone's Levels list, and the level's Zone field is passed 1-based minus
            // one.
            drawScript.Init(zone.Levels[i].Zone-1, i, currLvl);
            // The marker for the level after the last completed one gets the player tank and
            // becomes the camera target.
            if ( ( GameManager.SaveData.LastLevel + 1 ) == currLvl)
            {
                playerTankPrefab.transform.position = go.transform.position;
                GetComponent<SelectLevelCamera>().setTarget(go.transform);
            }

            _drawlerCreatorCursor += drawlerOffset;
            currLvl += 1;

        }


		// The pathfinding graph is rescanned after each batch of markers, but only when graphs
		// exist.
		if (astar.graphs.Length > 0)
			astar.Scan();
    }

    public void HideLevelsDrawler()
    {
        if (sceneContainer != null)
        {
            sceneContainer.SetActive(false);
        }
    }

    public void ShowLevelsDrawler()
    {
        sceneContainer.SetActive(true);
    }

    void OnDisable()
    {
        // sceneContainer's visibility follows this component's enabled state.
        HideLevelsDrawler();
        

    }
    void OnEnable()
    {
        ShowLevelsDrawler();
        RefreshMoneyLabel();
    }
}
