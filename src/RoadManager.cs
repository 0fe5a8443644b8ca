/*
 * Builds a registry of waypoints from the child transforms of each road root, and returns ordered
 * waypoint lists between any two road positions. Paths that change roads follow a fixed table of
 * road sequences. Awake fills the registry through RoadPoint's constructor, and every later lookup
 * goes through RoadPoint.GetRoadPoint, so path queries only resolve after this Awake has run. The
 * same Awake subscribes to the messages that spawn pooled pets and guardians, and Update turns a
 * click on a guardian into UI messages.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using CoreFramework;

public class RoadManager : MonoSingleton<RoadManager>{
    public bool isReserve = false;
    public List<Transform> roadRoots;
    private Dictionary<int, List<RoadPoint>> roadPoints;
    /// <summary>
    /// Highest waypoint index used on every road: paths that change roads walk to or from this
    /// index, so each road root needs children 0 to 6 or the end lookups find no point.
    /// </summary>
    private int pointMaxIndex = 6;
    public Transform petRoot;

    private Dictionary<string, List<int>> _pathMap;
    /// <summary>
    /// Built on first use and keyed "from-to", with the roads to pass in order, so road 3 is only
    /// reached from 0 or 1 through road 2. Keys that are not listed, such as a road above 3, make
    /// the indexer throw KeyNotFoundException.
    /// </summary>
    private Dictionary<string, List<int>> pathMap{
        get {
            if (_pathMap == null) {
                _pathMap = new Dictionary<string, List<int>>();
                _pathMap.Add("0-1", new List<int>() { 0, 1 });
                _pathMap.Add("0-2", new List<int>() { 0, 2 });
                _pathMap.Add("0-3", new List<int>() { 0, 2, 3 });
                _pathMap.Add("1-2", new List<int>() { 1, 2 });
                _pathMap.Add("1-3", new List<int>() { 1, 2, 3 });
                _pathMap.Add("2-3", new List<int>() { 2, 3 });
                _pathMap.Add("3-2", new List<int>() { 3, 2 });
                _pathMap.Add("3-1", new List<int>() { 3, 2, 1 });
                _pathMap.Add("2-1", new List<int>() { 2, 1 });
                _pathMap.Add("3-0", new List<int>() { 3, 2, 0 });
                _pathMap.Add("2-0", new List<int>() { 2, 0 });
                _pathMap.Add("1-0", new List<int>() { 1, 0 });

            }
            return _pathMap;
        }
    }

    public WalkState currentState;


    /// <summary>
    /// The road number is the position in roadRoots and the index is the child order under that
    /// root. Each new RoadPoint replaces any registered point with the same road and index, so
    /// calling this again refreshes the positions.
    /// </summary>
    private void InitRoadPoints() {
        roadPoints = new Dictionary<int, List<RoadPoint>>();
        for (int i = 0; i < roadRoots.Count; i++) {
            List<RoadPoint> _roadPoints = new List<RoadPoint>();
            Transform root = roadRoots[i];
            for (int j = 0; j < root.childCount; j++) {
                RoadPoint point = new RoadPoint(i, j, root.GetChild(j).position);
                _roadPoints.Add(point);
            }
            roadPoints.Add(i, _roadPoints);
        }        
    }

    public List<RoadPoint> GetRoadPointBetween(int fromRoad, int fromIndex, int toRoad,int toIndex) {
        return GetRoadPointBetween(RoadPoint.GetRoadPoint(fromRoad, fromIndex), RoadPoint.GetRoadPoint(toRoad, toIndex));
    }

    /// <summary>
    /// Both ends are included. On one road it steps the index up or down, and equal indexes give a
    /// single point.
    /// </summary>
    private List<RoadPoint> GetRoadPointBetween(RoadPoint pointFrom, RoadPoint pointTo) {
        List<RoadPoint> points = new List<RoadPoint>();

        if (pointFrom.road == pointTo.road) {
            int road = pointFrom.road;
            if (pointFrom.index < pointTo.index) {
                for (int i = pointFrom.index; i <= pointTo.index; i++) {
                    points.Add(RoadPoint.GetRoadPoint(road, i));
                }
            }else {
                for (int i = pointFrom.index; i >= pointTo.index; i--) {
                    points.Add(RoadPoint.GetRoadPoint(road, i));
                }
            }
        } else {
            // Each road in the sequence adds one segment: the first runs from the start index to
            // its far end, middle roads run whole and the last runs up to the target index.
            // Ascending indexes are used when moving to a higher road and descending ones
            // otherwise. Example: from (0,4) to (3,2) the key "0-3" gives roads 0,2,3, which
            // yields road 0 indexes 4-6, road 2 indexes 0-6 and road 3 indexes 0-2.
            string key = string.Format("{0}-{1}", pointFrom.road, pointTo.road);
            List<int> roads = pathMap[key];
            for (int i = 0; i < roads.Count; i++) {
                int fromIndex;
                int toIndex;
                if (pointFrom.road < pointTo.road) {
                    if (i == 0) {
                        fromIndex = pointFrom.index;
                        toIndex = pointMaxIndex;
                    } else if (i == roads.Count - 1) {
                        fromIndex = 0;
                        toIndex = pointTo.index;
                    } else {
                        fromIndex = 0;
                        toIndex = pointMaxIndex;
                    }
                    RoadPoint fromRoad = RoadPoint.GetRoadPoint(roads[i], fromIndex);
                    RoadPoint toRoad = RoadPoint.GetRoadPoint(roads[i], toIndex);
                    points.AddRange(GetRoadPointBetween(fromRoad, toRoad));
                } else {
                    if (i == 0) {
                        fromIndex = pointFrom.index;
                        toIndex = 0;
                    } else if (i == roads.Count - 1) {
                        fromIndex = pointMaxIndex;
                        toIndex = pointTo.index;
                    } else {
                        fromIndex = pointMaxIndex;
                        toIndex = 0;
                    }
                    RoadPoint fromRoad = RoadPoint.GetRoadPoint(roads[i], fromIndex);
                    RoadPoint toRoad = RoadPoint.GetRoadPoint(roads[i], toIndex);
                    points.AddRange(GetRoadPointBetween(fromRoad, toRoad));
                }
            }
        }
        return points;
    }

    public void GetRandomRoadPoint(out int road, out int index) {
        GetRandomRoadPoint(0, 3, 0, pointMaxIndex, out road, out index);       
    }

    private void GetRandomRoadPoint(int roadmin,int roadMaxInclusive, int indexMin, int indexMaxInclusive, out int road, out int index) {
        // The integer Random.Range excludes its maximum, so the +1 makes both bounds inclusive;
        // the public overload therefore picks road 0-3 and index 0-6.
        road = UnityEngine.Random.Range(roadmin, roadMaxInclusive + 1);
        index = UnityEngine.Random.Range(indexMin, indexMaxInclusive + 1);
    }

	void CreateRoadPet(CreateFarmKYTBMsg msg)
	{
		var model = msg.model;
		Debug.Log("CreateRoadPet:"+model.itemId);
        // A model that is already bound returns here, before any pooled pet is taken.
        if (model.hasBind) {
			Debuger.Log ("model hasBInd return:" + model.itemId);
			return;
		}
		// The pool is chosen by casting itemId to PetType, and the show notification is sent only
		// after parenting and binding.
		PetController pet = ResMgr.Instance.petPoolMap[(PetType)model.itemId].GetElement (false);
		
		pet.transform.parent = petRoot;
		pet.BindModel(model);
        model.NotifyChange(CoreFramework.NotifyViewType.show);
    }

    void CreateGuardian(CreateGuardianMsg msg) {
        Debuger.Log("CreateGuardian");
        var pet = ResMgr.Instance.guardianPool.GetElement(false);
        Debuger.Log("BindGuardian");
        if (msg.isSelf) {
            pet.BindModel(GuardianManager.selfModel);
            GuardianManager.selfModel.NotifyChange(CoreFramework.NotifyViewType.show);
        } else {
            pet.BindModel(GuardianManager.friendModel);
            GuardianManager.friendModel.NotifyChange(CoreFramework.NotifyViewType.show);
        }
    }

    void Update() {
        if (ARView.isShowing || ViewManager.instance.CheckAnyFunctionPanelOpen()) {
            return;
        }

        if (Input.GetMouseButtonDown(0)) {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit)) {
                // The guardian is matched by the name Unity gives an instantiated prefab copy, so
                // renaming it stops this match.
                if (hit.collider.name == "guardian(Clone)") {
                    TMessage.Notify<ShowGuardianLogMsg>(null, true);
                    TMessage.Notify<HideFriendListViewMsg>(null, true);
                }                    
            }
        }
    }


    void Awake() {
        InitRoadPoints();
		TMessage.AddListener<CreateFarmKYTBMsg>(CreateRoadPet);
        TMessage.AddListener<CreateGuardianMsg>(CreateGuardian);

    }
} 

[Serializable]
public class RoadPoint {
    public int road;
    public int index;
    public Vector3 pos;
    /// <summary>
    /// Registry shared by every RoadPoint. GetRoadPoint searches it linearly and returns null when
    /// no point matches.
    /// </summary>
    private static List<RoadPoint> roadPoins = new List<RoadPoint>();
    private static Dictionary<int, List<RoadPoint>> roadMap;
    public RoadPoint(int road,int index,Vector3 pos) {
        this.road = road;
        this.index = index;
        this.pos = pos;
        roadPoins.RemoveAll(item => item.road == road && item.index == index);
        roadPoins.Add(this);
    }
    public static RoadPoint GetRoadPoint(int road,int index) {
        return roadPoins.Find(item => { return item.road == road && item.index == index; });
    }
    public override string ToString() {
        return string.Format("[RoadPoint road:{0} index:{1} pos:{2}]", road, index, pos);
    }
}

[Serializable]
public class WalkState {
    /// <summary>
    /// Shared static instances, so every holder of walk or idle sees the same field values.
    /// </summary>
    public static readonly WalkState walk = new WalkState(), idle = new WalkState();
    public bool walk_nextState;
    public bool walk_arrived;
    public int fromRoad;
    public int toRoad;
    public int fromIndex;
    public int toIndex;
}
