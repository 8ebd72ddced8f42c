/*
 * Update runs a per-frame state machine on one pooled enemy. The Init branch resets what a reused
 * enemy carries over: its position, its life flag, its strike timer and a fresh HUD marker. After
 * that, each frame checks Hp (which Weapon lowers) before moving or striking, so damage counts
 * before the enemy acts again. Strikes go to GameController.EnemyHit. Die hands both the marker
 * and the body back to their pools and lowers AISpawner.MonstersOnScene.
 */
using UnityEngine;
using PathologicalGames;

/// <summary>
/// An enemy. AISpawner sets its values and State Init; it then walks to its Target and strikes
/// within reach, until its Hp runs out and it returns to its pool.
/// </summary>
public class AIController : MonoBehaviour
{
    public enum AIState
    {
        Init,
        Walk,
        Attack,
        Dead
    }

    public AIState State;
    public float Hp;
    public float attackPower;
    public PlayerController Target;
    public Vector3 startPos;
    public Transform AimPoint;
    public bool isAlive;
    public AIHudFollow targetHud;

    public float speed = 2f;
    public float attackReach = 1.5f;
    public float attackInterval = 1.5f;

    public Transform cTransform { get; set; }

    private float attackTimer;

    void Awake()
    {
        cTransform = transform;
    }

    void Update()
    {
        if (State == AIState.Init)
        {
            Init();
        }
        else if (isAlive && Hp <= 0)
        {
            // Reached once per life. Die clears isAlive, so later frames skip every branch until
            // State is Init again.
            Die();
        }
        else if (isAlive)
        {
            // Height is zeroed so that reach and facing depend only on ground distance.
            Vector3 toTarget = Target.cTransform.position - cTransform.position;
            toTarget.y = 0;
            if (toTarget.magnitude > attackReach)
            {
                State = AIState.Walk;
                cTransform.rotation = Quaternion.LookRotation(toTarget, Vector3.up);
                // Each frame the enemy moves speed × deltaTime, for example 2 × 0.02 = 0.04 m.
                cTransform.position = cTransform.position + toTarget.normalized * speed * Time.deltaTime;
            }
            else
            {
                // The first strike lands on arrival, the next ones every attackInterval.
                State = AIState.Attack;
                attackTimer -= Time.deltaTime;
                if (attackTimer <= 0)
                {
                    GameController.Instance.EnemyHit(attackPower);
                    attackTimer = attackInterval;
                }
            }
        }
    }

    void Init()
    {
        cTransform.position = startPos;
        isAlive = true;
        // Reset because a pooled enemy would otherwise come back with the timer left over from its
        // last life.
        attackTimer = 0;
        targetHud = PoolManager.Pools["HUD"].Spawn("EnemyHud", GameController.Instance.hudParentGo.transform).GetComponent<AIHudFollow>();
        targetHud.Target = this;
        targetHud.Init();
        State = AIState.Walk;
    }

    void Die()
    {
        isAlive = false;
        State = AIState.Dead;
        PoolManager.Pools["HUD"].Despawn(targetHud.transform);
        PoolManager.Pools["CharacterPool"].Despawn(cTransform);
        GameController.Instance.AISpawner.MonstersOnScene--;
    }
}
