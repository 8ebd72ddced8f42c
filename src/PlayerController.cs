/*
 * Drives the player character each frame as a state machine. PlayerState picks the behaviour, and
 * TransitionState splits it into a one-off Init step that sets animator flags and aim targets,
 * then a repeating Play step. In Moving and Shooting, the player walks the waypoint path from the
 * game's waypoint manager, turns toward a look target and earns a reward for each metre walked.
 * SetTarget switches to Shooting, where the weapon fires only while the enemy is alive and within
 * angleToFire of the facing direction. A state change must also reset PlayerTransitionState to
 * Init, as SetTarget and the revive callback do, or the new state's setup never runs.
 */
using UnityEngine;
using RootMotion.FinalIK;
using DarkTonic.MasterAudio;
using UnityStandardAssets.Characters.ThirdPerson;
using CodeStage.AntiCheat.ObscuredTypes;


public class PlayerController : MonoBehaviour {

    /// <summary>
    /// Update has no case for Escape, so in that state it does nothing.
    /// </summary>
    public PlayerState PlayerState;
    public TransitionState PlayerTransitionState;
    public Animator cAnimator;
    
    public float distanceToWp;
    public WaypointNode currentWaypoint;

    /// <summary>
    /// Slerp rate per second in UpdateRotation; at 20 and 60 frames per second, each frame covers
    /// about a third of the remaining turn.
    /// </summary>
    public float TurnSpeed = 20f;
    /// <summary>
    /// Horizontal distance at which the current waypoint counts as reached and the next one is
    /// taken.
    /// </summary>
    public float distanceSwitchWp = 2f;

    public AIController AITarget;
    public Weapon Weapon {get;set;}  
    public AimIK aimIk {get;set;}
    /// <summary>
    /// Largest angle in degrees between facing and the direction to the target at which the weapon
    /// fires.
    /// </summary>
    public float angleToFire = 45f;
    public float angleTotarget;

    /// <summary>
    /// Distance walked since the last reward, reset to 0 each time a reward is paid;
    /// totalDistanceTravelled keeps the running sum.
    /// </summary>
    public ObscuredFloat distanceTravelled = 0;
    public ObscuredFloat totalDistanceTravelled = 0;

    /// <summary>
    /// Position at the previous movement update, used to measure how far the player moved since
    /// then.
    /// </summary>
    private Vector3 lastPosition;
    private Quaternion rotationTo;
    private Vector3 moveForce = Vector3.zero;

    public Transform cTransform {get;set;}

    /// <summary>
    /// The point the body turns toward: the camera look point while moving, the target's transform
    /// while shooting.
    /// </summary>
    private Transform lookTransform;
    private Transform cameraLookTransform;
    private Transform targetLookTransform;
    private Quaternion lookRotationQ;
    private PlayerShield playerShield;
    private ThirdPersonCharacter ThirdPersonCharacter;
    private float moveAngle;
	
    //LifeCycle
    void Awake()
    {
        // Expects Weapon, Animator, AimIK, PlayerShield and ThirdPersonCharacter on this object
        // and a scene object named CameraLookTransform. The weapon gets a back-reference to this
        // controller.
        cTransform = GetComponent<Transform>();
        cAnimator = GetComponent<Animator>();
        Weapon = GetComponent<Weapon>();
        Weapon.Player = this;
        aimIk = GetComponent<AimIK>();
        playerShield = GetComponent<PlayerShield>();
        cameraLookTransform = GameObject.Find("CameraLookTransform").transform;
        ThirdPersonCharacter = GetComponent<ThirdPersonCharacter>();

    }
    
    void Start ()
    {
        // Starting from the current position makes the first distance measured zero.
        lastPosition = cTransform.position;
        cAnimator.SetBool("IsMoving", false);
        cAnimator.SetBool("IsFiring", false);
        cAnimator.SetBool("IsDead", false);
        // The start node is what the manager returns for the spawn position. It is shared with the
        // manager's currWaypoint and counted as walked, like every later node.
        this.currentWaypoint = Singleton<GameController>.Instance.waypointManager.GetWaypoint(cTransform.position);
        Singleton<GameController>.Instance.waypointManager.currWaypoint = currentWaypoint;
        
        this.currentWaypoint.WalkedTimes++;

    }

    void Update ()
    {
        switch (this.PlayerState)
        {
            case PlayerState.Moving:
                switch(PlayerTransitionState)
                {
                    case TransitionState.Init:
                         // Init runs once per phase: it sets flags and aim target, then Play takes
                         // over from the next frame.
                         aimIk.enabled = true;
                         cAnimator.SetBool("IsMoving", true);
                         cAnimator.SetBool("IsFiring", false);
                         cAnimator.SetBool("IsDead", false);
                         // While moving, both body rotation and aim IK follow the camera look
                         // point.
                         lookTransform =cameraLookTransform;
                         aimIk.solver.target = lookTransform;
                         PlayerTransitionState = TransitionState.Play;
                        break;
                    case TransitionState.Play:
                        //Rotation and Movement
                        CheckWpDistance();
                        UpdateMovement();
                        UpdateRotation();
                        break;
                    default:
                        break;
                }

                break;
            case PlayerState.Shooting:
                switch(PlayerTransitionState)
                {
                    case TransitionState.Init:
                        // The body turns toward the enemy's transform while IK aims at its
                        // AimPoint. Because movement is computed relative to facing, the player
                        // keeps walking the waypoint path while facing the enemy.
                        lookTransform = AITarget.cTransform;
                        aimIk.solver.target = AITarget.AimPoint;
                        PlayerTransitionState = TransitionState.Play;
                        break;
                    case TransitionState.Play:
                        //Rotation and Movement
                        CheckWpDistance();
                        UpdateMovement();
                        UpdateRotation();
                        // Angle from 0 to 180 degrees between facing and the target. With
                        // angleToFire at 45, an enemy 30 degrees to the side is fired at and one
                        // at 60 is not.
                        this.angleTotarget = Vector3.Angle( AITarget.cTransform.position - cTransform.position ,cTransform.forward);
                        if(this.AITarget.isAlive)
                        {
                            if(angleTotarget <= angleToFire)
                            {
                                //Activate Weapon
                                aimIk.solver.target = AITarget.AimPoint; //TargetPoint
                                Weapon.isFiring = true;
                                cAnimator.SetBool("IsFiring", true);
                                   
                            }
                            else
                            {
                                Weapon.isFiring = false;
                                cAnimator.SetBool("IsFiring", false);
                            }
                        }
                        else
                        {//Target lost
                            // A dead target ends shooting: firing stops and the target is dropped.
                            // Init of Moving then restores the camera look point.
                            Weapon.isFiring = false;
                            this.PlayerState = PlayerState.Moving;
                            this.PlayerTransitionState = TransitionState.Init;
                            this.AITarget = null;
                        }

                        break;
                    default:
                        break;
                }

                break;
            case PlayerState.Dead:
                switch(PlayerTransitionState)
                {
                    case TransitionState.Init:
                        // Aim IK and the weapon stop. Play does nothing, so the player stays in
                        // Dead until another state is set.
                        aimIk.enabled = false;
                        cAnimator.SetBool("IsMoving", false);
                        cAnimator.SetBool("IsFiring", false);
                        cAnimator.SetBool("IsDead", true);
                        Weapon.isFiring = false;
                        PlayerTransitionState = TransitionState.Play;
                        break;
                    case TransitionState.Play:

                        break;
                    default:
                    break;
                }

                    break;
            case PlayerState.Revive:

                switch(PlayerTransitionState)
                {
                    case TransitionState.Init:
                        cAnimator.SetBool("IsDead", false);
                        PlayerTransitionState = TransitionState.Play;
                        lookTransform =cameraLookTransform;
                        // The Play branch is empty, so the player stands still for 3 seconds. Aim
                        // IK stays off from Dead until this callback runs; a death meanwhile keeps
                        // the player down, and a target chosen meanwhile is kept.
                        LeanTween.delayedCall(3, ()=>
                                {
                                    if(PlayerState == PlayerState.Dead) return;
                                    MasterAudio.PlaySoundAndForget("Revive");
                                    aimIk.enabled = true; 
                                    if(PlayerState != PlayerState.Revive) return;
                                    PlayerState = PlayerState.Moving;
                                    PlayerTransitionState = TransitionState.Init;
                                });
                        break;
                    case TransitionState.Play:

                        break;
                    default:
                    break;
                }
                break;
            case PlayerState.Idle:
                 switch(PlayerTransitionState)
                {
                    case TransitionState.Init:
                         // Idle clears the animation flags and stops the weapon; no movement or
                         // rotation runs in this state.
                         cAnimator.SetBool("IsMoving", false);
                         cAnimator.SetBool("IsFiring", false);
                         cAnimator.SetBool("IsDead", false);
                         Weapon.isFiring = false;
                         PlayerTransitionState = TransitionState.Play;
                        break;
                    case TransitionState.Play:

                        break;
                    default:
                        break;
                }
                break;
            default:
                break;
        }
    }

    public void SetTarget(AIController Target)
    {
        // Ignored while dead. Picking a different target deselects the old target's HUD, and
        // picking the same target again still restarts Shooting from Init.
        if(this.PlayerState != PlayerState.Dead)
        {
            MasterAudio.PlaySoundAndForget("EnemySelected");
            if(AITarget != null && AITarget != Target)
            {
                AITarget.targetHud.TargetDeSelected();
            }

            AITarget = Target;
            PlayerState = PlayerState.Shooting;
            PlayerTransitionState = TransitionState.Init;
        }

    }

    private void UpdateMovement()
    {
        //Move to Node
        moveAngle =  AngleSigned(currentWaypoint.Position - cTransform.position, cTransform.forward, Vector3.up); 
        moveAngle = -moveAngle;

        moveForce = Quaternion.AngleAxis(moveAngle, Vector3.up) * Vector3.forward;

        cAnimator.SetFloat("Horizontal", moveForce.x);
        cAnimator.SetFloat("Vertical", moveForce.z);

        //Add Money each 1 unit walked
        float traveled = Vector3.Distance(cTransform.position, lastPosition);
        totalDistanceTravelled = totalDistanceTravelled + traveled;

        distanceTravelled = distanceTravelled + traveled;
        lastPosition = cTransform.position;

        // Each metre pays 1, doubled under Rage, doubled again with DoubleScore, then multiplied
        // by the rank bonus; Rage plus DoubleScore with rank bonus 3 gives 12. The reset to 0
        // drops any distance beyond the metre, so 1.3 metres in one step pays once.
        if(distanceTravelled >= 1)
        {
            int reward = 1;
            
            if(Singleton<GameController>.Instance.GamePlayEffects.Contains(EffectType.Rage))
            {
                reward *= 2;
            }
            
            if(Singleton<GlobalController>.Instance.PlayerConf.DoubleScore)
            {
                reward *= 2;
            }
            
            reward *= Singleton<GlobalController>.Instance.PlayerConf.CurrentRank.RankBonus;

            Singleton<GameController>.Instance.AddIgPrecalculatedReward(reward,0); //Accumulate for lesser events      

            distanceTravelled = 0; // One every meter walked    
        
        }

        //Check For Speed Up
       if(Singleton<GameController>.Instance.GamePlayEffects.Contains(EffectType.SpeedUp))
        {
            // Checked every Play frame, so the 1.5 multiplier lasts only while the SpeedUp effect
            // is present.
            ThirdPersonCharacter.m_MoveSpeedMultiplier = 1.5f;
        }
        else
        {
            ThirdPersonCharacter.m_MoveSpeedMultiplier = 1f;
        }
    }

    private void UpdateRotation()
    {
        //Update Rotation Towards lookTransform position
        lookRotationQ = Quaternion.LookRotation(lookTransform.position - cTransform.position, Vector3.up);
        lookRotationQ.x=0;
        lookRotationQ.z=0;
        cTransform.rotation = Quaternion.Slerp(cTransform.rotation, lookRotationQ, Time.deltaTime * TurnSpeed);
    }

    //Define Next WayPoint node when closer to actual node
    private void CheckWpDistance()
    {
        // Height is dropped so that only horizontal distance counts. Within distanceSwitchWp, the
        // manager supplies the next node and it is counted as walked; at most one node is advanced
        // per frame.
        this.distanceToWp = Vector3.Distance( new Vector3(cTransform.position.x,0, cTransform.position.z), new Vector3(currentWaypoint.Position.x,0, currentWaypoint.Position.z) );
        if(distanceToWp < distanceSwitchWp)
        {
            currentWaypoint = Singleton<GameController>.Instance.waypointManager.GetNextWaypoint(currentWaypoint);
            currentWaypoint.WalkedTimes++;
            DarkTonic.MasterAudio.MasterAudio.PlaySoundAndForget("WaypointMove");
        }
    }

    public void SetWaypoint(WaypointNode wpnode)
    {
         // Jumps straight to the given node and counts it as walked, without any distance check.
         this.currentWaypoint = wpnode;

         currentWaypoint.WalkedTimes++;
            DarkTonic.MasterAudio.MasterAudio.PlaySoundAndForget("WaypointMove");
    }

    public void ActivateShield()
    {
       playerShield.ActivateShield();
    }

    public static float AngleSigned(Vector3 v1, Vector3 v2, Vector3 n)
    {
        // Signed angle from -180 to 180 degrees between v1 and v2 around normal n; Atan2 gives the
        // sign that Vector3.Angle lacks.
        return Mathf.Atan2(Vector3.Dot(n, Vector3.Cross(v1, v2)), Vector3.Dot(v1, v2)) * Mathf.Rad2Deg;
    }


   




}

public enum PlayerState
{
    Idle,
    Shooting,
    Moving,
    Dead,
    Escape,
    Revive
}
