using UnityEngine;

public enum ImpactEffects
{
    Sparks
}

/// <summary>
/// A bullet. Player bullets are tagged PlayerBullet and enemy bullets EnemyBullet by whoever fires them.
/// </summary>
public class GenericProjectile : MonoBehaviour
{

    /// <summary>
    /// The damage that the bullet deals to what it hits.
    /// </summary>
    [SerializeField]
    internal float damage = 10f;

    /// <summary>
    /// The effect that the pool shows where the bullet hits.
    /// </summary>
    [SerializeField]
    internal ImpactEffects effect;

    [SerializeField]
    private float speed = 20f;

    /// <summary>
    /// The way the bullet flies, set when it is fired.
    /// </summary>
    internal Vector3 direction;

    void Update()
    {
        transform.position = transform.position + direction * speed * Time.deltaTime;
    }
}
