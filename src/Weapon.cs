using UnityEngine;
using PathologicalGames;

/// <summary>
/// The player's gun: while firing it shoots the player's target fireRate times a second.
/// </summary>
public class Weapon : MonoBehaviour
{
    public PlayerController Player { get; set; }
    public bool isFiring;
    public float fireRate = 5f;
    public float damage = 10f;

    private float cooldown;

    void Update()
    {
        cooldown -= Time.deltaTime;
        AIController target = Player.AITarget;
        if (isFiring && cooldown <= 0 && target != null && target.isAlive)
        {
            target.Hp -= damage;
            cooldown = 1f / fireRate;
            PoolManager.Pools["GamePool"].Spawn("HitFx", target.AimPoint.position, Quaternion.identity);
        }
    }
}
