/*
 * Drives an AI opponent through vPlayerProperty's rigidbody each physics step. After a short
 * straight walk it chases the nearest steady follower. From 15 seconds on it also periodically
 * finds the closest player and heads for that player's first follower, or for the player itself. A
 * stall check turns the bot at random and restarts its straight walk, and may trigger its single
 * magnet. InitPlayer must run to place the bot and create its avatar before any movement takes
 * effect.
 */
using System;
using UnityEngine;

public class OPPPlayer : MonoBehaviour
{
    public vPlayerProperty playerInfo;
    public float angle = 0, positionDelta;
    int magnetCount;

    private void Start()
    {
        // A random 0 to 1 second straight walk at the start, overriding the field's initial 2.
        startStraight = UnityEngine.Random.Range(0.0f, 1.0f);
        // Either 0 or 1, because int Random.Range excludes the max, so each bot has at most one
        // magnet use.
        magnetCount = UnityEngine.Random.Range(0, 2);
        playerInfo._Indicator.localScale = Vector3.zero;

        Vector3 getRandomAngle = transform.eulerAngles;
        getRandomAngle.y = UnityEngine.Random.Range(0f, 360f);
        transform.eulerAngles = getRandomAngle;
    }

    internal void InitPlayer(int _index)
    {
        // Falls back to a random point in a fixed region when no GameMap exists. Only x and z are
        // taken; the current height is kept.
        Vector3 pos = GameMap.Inst == null ? new Vector3(UnityEngine.Random.Range(-5, -15), transform.position.y, UnityEngine.Random.Range(-25, -35)) : GameMap.Inst.getRoboPosition;
        playerInfo.startPos = new Vector3(pos.x, transform.position.y, pos.z);

        transform.position = playerInfo.startPos;
        playerInfo.InitPlayerProperty(_index);
    }

    /// <summary>
    /// TIMER counts seconds from the first physics step, including before the game starts.
    /// TIMER_INCR counts physics steps and, with findInterval, throttles the player search.
    /// </summary>
    float TIMER = 0;
    int TIMER_INCR = 0, magnetUse = 0;
    HUDFollower targetFollower = null;
    vPlayerProperty targetPlayer = null;
    Vector3 prevPos = Vector3.zero;
    int counter = 0;

    float startStraight = 2f;

    int findInterval = 15;
    private void FixedUpdate()
    {
        TIMER += Time.deltaTime;
        TIMER_INCR++;

        if (!PlayUI.Inst.isGameStart)
        {
            return;
        }

        // Once DestroyPlayer has nulled _player, the bot stops instead of steering.
        if (playerInfo._player == null)
        {
            playerInfo._rigidbody.velocity = Vector3.zero;
            return;
        }

        // initial game start straight move
        startStraight -= Time.deltaTime;
        // While the timer runs, the bot walks forward in its current facing; the stall handler
        // reuses this by setting startStraight again.
        if(startStraight > 0)
        {
            playerInfo._player._avatarAnimator.SetFloat(GS.Walk, 1);
            playerInfo.currentDir = transform.forward.normalized;
            playerInfo._rigidbody.velocity = playerInfo.currentDir * playerInfo._player.movingSpeed;
            return;
        }
        // attack players after 15 seconds
        if (TIMER > 15 && TIMER_INCR % findInterval == 0)
        {
            targetPlayer = PlayUI.Inst.GetClosestPlayer(playerInfo);
        }

        if (targetPlayer != null)
        {
            // fast find and move towards player
            findInterval = 3;
            targetFollower = targetPlayer.followerList.Count > 0 ? targetPlayer.followerList[0] : null;
            PlayerMovement(targetFollower, targetPlayer);
        }
        else
        {
            // alternate follower find time
            findInterval = 15;

            // The follower search runs once, then the bot moves only while that follower is
            // steady. A follower that is not steady is dropped and searched for again on the next
            // step.
            if (targetFollower == null)
            {
                targetFollower = PlayUI.Inst.GetClosestFollower(transform);
            }
            else if (targetFollower.isSteady)
            {
                PlayerMovement(targetFollower);
            }
            else
            {
                targetFollower = null;
            }
        }
    }

    /// <summary>
    /// Sets isMoving from the targets, turns to face the follower or player, and drives the
    /// rigidbody at movingSpeed. With neither target, isMoving keeps its previous value.
    /// </summary>
    private void PlayerMovement(HUDFollower follower, vPlayerProperty _player = null)
    {
        if (follower == null)
        {
            if (_player != null)
            {
                playerInfo.isMoving = true;
            }
        }
        else
        {
            playerInfo.isMoving = follower != null;
        }

        playerInfo._player._avatarAnimator.SetFloat(GS.Walk, playerInfo.isMoving ? 1 : 0);

        if (!playerInfo.isMoving)
        {
            playerInfo._rigidbody.velocity = Vector3.zero;
            return;
        }

        Vector3 target = transform.forward.normalized;
        if (follower != null)
        {
            target = follower.transform.position - transform.position;
        }
        else
        {
            target = _player.transform.position - transform.position;
        }
        target.Normalize();

        // Keeps the current facing's y so the bot turns only around the vertical axis.
        target.y = transform.forward.normalized.y;
        transform.forward = target;
        playerInfo.currentDir = transform.forward.normalized;
        playerInfo._rigidbody.velocity = playerInfo.currentDir * playerInfo._player.movingSpeed;

        // Returning delta vector
        Vector3 delta = prevPos - transform.position;
        float movedDistance = delta.magnitude;

        // counter resets only when it fires, so the fourth slow call since the last trigger fires
        // it, whether or not those calls were consecutive.
        if (movedDistance <= positionDelta)
        {
            counter++;
            if(counter > 3)
            {
                counter = 0;
                if(targetFollower != null)
                {
                    // Marks the follower as hard to reach before dropping it, then turns at random
                    // and walks straight for 2 to 4 seconds.
                    targetFollower.stuckCount++;
                }
                targetFollower = null;
                transform.rotation = Quaternion.Euler(0, UnityEngine.Random.Range(0, 360), 0);
                startStraight = UnityEngine.Random.Range(2.0f, 4f);
                // magnetUse caps magnet triggers at magnetCount.
                if(magnetCount > magnetUse)
                {
                    playerInfo._player.EnableMagnet(0.5f);
                    magnetUse++;
                }
            }
        }
        prevPos = transform.position;

    }
}
