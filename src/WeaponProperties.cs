using UnityEngine;
using System.Collections;

/// <summary>
/// The weapon of an enemy.
/// </summary>
public class WeaponProperties : MonoBehaviour
{

    /// <summary>
    /// The bullet that the weapon fires.
    /// </summary>
    [SerializeField]
    private GameObject projectilePrefab;

    /// <summary>
    /// The time between shots, in seconds.
    /// </summary>
    [SerializeField]
    private float timeBetweenShots = 1f;

    private Transform target;

    private bool readyForShooting = true;

    private bool stopped;

    /// <summary>
    /// Aims the weapon at the target.
    /// </summary>
    public void SettingsUpWeapon(Transform _target)
    {
        target = _target;
    }

    /// <summary>
    /// True once the time between shots has passed since the last shot.
    /// </summary>
    public bool ReadyForShooting()
    {
        return readyForShooting && !stopped;
    }

    /// <summary>
    /// Sends a bullet from the weapon toward the target.
    /// </summary>
    public void FireWeapon()
    {
        if (stopped)
            return;

        GameObject bullet = Instantiate(projectilePrefab);
        bullet.tag = "EnemyBullet";
        bullet.transform.position = transform.position;
        bullet.GetComponent<GenericProjectile>().direction = (target.position - transform.position).normalized;

        StartCoroutine(Reloading());
    }

    /// <summary>
    /// The weapon fires no more.
    /// </summary>
    public void StopShooting()
    {
        stopped = true;
    }

    private IEnumerator Reloading()
    {
        readyForShooting = false;
        float coolDown = 0;
        while (coolDown < timeBetweenShots)
        {
            coolDown += Time.deltaTime;
            yield return null;
        }
        readyForShooting = true;
    }
}
