/*
 * Walks a pet along a road network. Init removes any Rigidbody, sets the per-point walk time and
 * starts the looping idle clip. Begin starts StartWalk and, when a SortingLayerHelper is present,
 * CheckLayer. StartWalk puts the pet on a random road point, then loops forever: it walks a
 * DOTween path to another random point, idles 1 to 2 seconds, and makes that target the next
 * start. Pause and Resume either pause and re-seek the path tween or hold the idle wait, depending
 * on currentState.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using KBEngine;
using App;
using System.Collections.Generic;
using Cache;

public class RoadBehaviour : CharBehaviour {

    /// <summary>
    /// Component lookups are cached on first use.
    /// </summary>
    SortingLayerHelper _sortingLayerHelper;
    SortingLayerHelper sortingLayerHelper {
        get {
            if ( _sortingLayerHelper == null ) {
                _sortingLayerHelper = GetComponent<SortingLayerHelper>();
            }
            return _sortingLayerHelper;
        }
    }

    private CharView _petView;
    private CharView petView {
        get {
            if ( _petView == null ) {
                _petView = GetComponent<CharView>();
            }
            return _petView;
        }
    }


    public bool isReserve = false;
    public float aniElapsedTime = 0;
    public float startTime = 0;
    private bool pause = false;

    public WalkState currentState;
    public Dictionary<PetType , string> petName;

    float walkVel;

    public void Init() {
        this.enabled = true;
        if ( GetComponent<Rigidbody>() != null )
            Destroy( GetComponent<Rigidbody>() );

        walkVel = 0.8f;

        petView.anim.wrapMode = WrapMode.Loop;
        petView.CrossFade( "idle" );
    }

    public override void Begin() {
        StartCoroutine( StartWalk() );
        if ( sortingLayerHelper ) {
            StartCoroutine( CheckLayer() );
        }
    }
    IEnumerator StartWalk() {
        //等待初始化依赖数据
        yield return null;

        int fromRoad = 0;
        int fromIndex = 0;
        int toRoad = 0;
        int toIndex = 0;

        //初始化子Node信息，让宠物出现在地图的随机位置
        RoadManager.Instance.GetRandomRoadPoint( out fromRoad , out fromIndex );
        transform.position = RoadPoint.GetRoadPoint( fromRoad , fromIndex ).pos;

        while ( true ) {

            RoadManager.Instance.GetRandomRoadPoint( out toRoad , out toIndex );
            //根据roadPoint, 获取需要的pathPoint
            List<RoadPoint> roadPoints = RoadManager.Instance.GetRoadPointBetween( fromRoad , fromIndex , toRoad , toIndex );
            List<Vector3> positions = new List<Vector3>();
            roadPoints.ForEach( rp => {
                positions.Add( rp.pos );
            } );
            yield return StartCoroutine( DoPath( positions.ToArray() , IsReverse( fromRoad , fromIndex , toRoad , toIndex ) ) );

            yield return StartCoroutine( DoIdle() );

            //准备下一组数据
            fromRoad = toRoad;
            fromIndex = toIndex;
        }
    }

    IEnumerator DoPath( Vector3[] pathVecs , bool isReverse , System.Action onComplete = null ) {
        petView.CrossFade( "walk" );
        petView.SetAnimSpeed( "walk" , 1.5f );
        currentState = WalkState.walk;

        // Duration is the point count times walkVel, so 5 points at 0.8 give 4 seconds, and the
        // linear ease keeps the speed even. OnStart records the start time and OnPause the time
        // elapsed since then, which Resume uses to seek back.
        yield return transform.DOPath( pathVecs , pathVecs.Length * walkVel , PathType.Linear , PathMode.Ignore ).SetEase( Ease.Linear )
            .OnWaypointChange( ( wayPoint ) => {
                petView.CrossFade( "walk" );
                //在路径点转弯
                //特殊处理生成的数据到达第二点的情况
                int index = isReserve ? wayPoint - 1 : wayPoint + 1;
                if ( index >= 0 && index < pathVecs.Length )
                    transform.DOLookAt( pathVecs[index] , 0.5f );
            } ).OnStart( () => {
                startTime = Time.time;
            } ).OnPause( () => {
                aniElapsedTime = Time.time - startTime;
            } ).OnComplete( () => {
                onComplete?.Invoke();
            } ).WaitForCompletion();

    }

    IEnumerator DoIdle() {

        transform.DOKill( false );
        //播放Ani
        petView.CrossFade( "idle" );
        petView.SetAnimSpeed( "idle" , 1f );
        currentState = WalkState.idle;
        //随机等待
        int delay = Random.Range( 1 , 3 );
        yield return new WaitForSeconds( delay );
        while ( pause ) {
            yield return new WaitForSeconds( 0.5f );
        }
    }

    /// <summary>
    /// While walking, the tween itself is paused. While idle, only the flag is set, so the current
    /// delay still finishes before the hold starts.
    /// </summary>
    public void Pause() {
        if ( currentState == WalkState.walk ) {
            transform.DOPause();
        }
        else {
            pause = true;
        }
    }
    public void Resume() {
        if ( currentState == WalkState.walk ) {
            // Moving startTime back keeps the elapsed time right across a later pause, and DOGoto
            // with play true jumps the tween to the saved time and runs on.
            startTime = Time.time - aniElapsedTime;
            transform.DOGoto( aniElapsedTime , true );

        }
        else {
            pause = false;
        }
    }

    /// <summary>
    /// roadPoint和pathPoint index顺序不一致
    /// </summary>
    bool IsReverse(int fromRoad,int fromIndex,int toRoad,int toIndex) {
        // On the same road the indexes decide, otherwise the roads do: (2,5) to (2,3) is reversed,
        // and (1,9) to (3,0) is not.
        if ( fromRoad == toRoad ) {
            return fromIndex > toIndex;
        }
        else {
            return fromRoad > toRoad;
        }
    }

    public override void Stop() {
        transform.DOKill( false );
        StopAllCoroutines();
    }

    IEnumerator CheckLayer() {
        while ( true ) {
            // Every 0.3 seconds the order is set to 0 at or above y 0 and to 150 below it.
            if ( transform.position.y >= 0 ) {
                sortingLayerHelper.order = 0;
            } else {
                sortingLayerHelper.order = 150;
            }
            yield return Utils.Yield.GetYieldForSeconds( 0.3f );
        }
    }


    float gameObjectY {
        get {
            if ( gameObject == null ) return 0f;
            return transform.position.y;
        }
    }


    Vector3 gameObjectRotate {
        set {
            if ( gameObject != null ) transform.localEulerAngles = value;
        }
    }

    /// <summary>
    /// Disabling stops the walk and layer coroutines; tweens are killed only in Stop and DoIdle.
    /// </summary>
    void OnDisable() {
        StopAllCoroutines();
    }
}
