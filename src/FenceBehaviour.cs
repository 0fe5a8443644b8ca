/*
 * Makes a pet wander inside a square in its parent's local space. Init stores walk speed, idle
 * time and half-width and enables the component. Begin stops any earlier run and starts
 * StartWander, which alternates idle pauses with straight, linear walks to random points. Each
 * walk kills the last tween, faces the target, plays the walk clip and tweens the local position,
 * and the coroutine waits out that tween before choosing again. Stop and OnDisable kill the tween
 * and the coroutines.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using KBEngine;
using Cache;
using System.Collections.Generic;
using CString;
using KBEngine.Config;

public class FenceBehaviour : CharBehaviour {

    public void Init(float wanderSpeed, float idleDuration , float fenceSize, BehaviourScenery behaviour) {
        this.enabled = true;
        IsMOveing = false;
        this.wanderSpeed = wanderSpeed;
        this.idleDuration = idleDuration;
        this.fenceSize = fenceSize;
        this.behaviourScenery = behaviour;
    }

    public override void Begin() {
        Stop();
        StartCoroutine( "StartWander" );
    }

    private bool wandering = true;
    float wanderSpeed;
    float idleDuration;
    float walkDuration_default = 5;
    Vector3 targetLocalEuler;
    PetModel petModel;
    BehaviourScenery behaviourScenery;
    Tweener moveTweener;

    float fenceSize;
    bool IsMOveing;

    IEnumerator StartWander() {
        wandering = true;
        DoIdle();
        yield return Utils.Yield.GetYieldForSeconds( idleDuration );
        while ( wandering ) {

            // About three in ten rounds idle again instead of walking.
            if ( Random.value < 0.3f ) {
                DoIdle();
                yield return Utils.Yield.GetYieldForSeconds( idleDuration );
            }
            else {
                // With fenceSize 2, X and Z fall in [-2, 2], so targets stay in a 4 by 4 square
                // around the parent's origin at height 0.
                float X = Random.Range( -1 * fenceSize , fenceSize );
                float Z = Random.Range( -1 * fenceSize , fenceSize );
                Vector3 targetPos = new Vector3( X , 0 , Z );
                float moveLen = ( targetPos - transform.localPosition ).magnitude;
                // Time is distance over speed, so the pace stays constant; 3 units at 1.5 per
                // second gives a 2 second walk.
                float duration = moveLen / wanderSpeed;
                MoveTowards( targetPos , duration );
                yield return Utils.Yield.GetYieldForSeconds( duration );

            }
        }
    }


    void MoveTowards( Vector3 targetLocalPos , float walkDuration ) {
        if ( moveTweener != null ) moveTweener.Kill( false );
        // LookAt takes a world point, so the local target is first converted through the parent.
        transform.LookAt( transform.parent.TransformPoint( targetLocalPos ) );
        GetComponent<PetView>().Play( "walk" );
        moveTweener = transform.DOLocalMove( targetLocalPos , walkDuration , false ).SetEase( Ease.Linear );
    }

    public override void Stop() {
        wandering = false;
        if ( moveTweener != null ) {
            moveTweener.Kill( false );
        }
        transform.DOKill( false );
        StopAllCoroutines();
    }

    void DoIdle() {
        if ( moveTweener != null ) moveTweener.Kill( false );
        GetComponent<PetView>().Play( "idle" );
    }
    void OnDisable() {
        CancelInvoke( "StartTowards" );
        if ( moveTweener != null ) moveTweener.Kill( false );
        StopAllCoroutines();
    }
}
