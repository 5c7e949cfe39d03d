using UnityEngine;
using System.Collections.Generic;

public enum DeathEffectsEnemy
{
    Explosion
}

/// <summary>
/// Hands out the effects, reusing the instances that are inactive again.
/// </summary>
public class PoolingController : MonoBehaviour
{

    public static PoolingController current;

    /// <summary>
    /// The prefab of each DeathEffectsEnemy, at the index of its value.
    /// </summary>
    [SerializeField]
    private GameObject[] deathEffectPrefabs;

    /// <summary>
    /// The prefab of each ImpactEffects, at the index of its value.
    /// </summary>
    [SerializeField]
    private GameObject[] effectPrefabs;

    private Dictionary<GameObject, List<GameObject>> pool = new Dictionary<GameObject, List<GameObject>>();

    void Awake()
    {
        current = this;
    }

    public GameObject GetDeathEffectObject(DeathEffectsEnemy type)
    {
        return GetPooledObject(deathEffectPrefabs, (int)type);
    }

    public GameObject GetEffectObject(ImpactEffects type)
    {
        return GetPooledObject(effectPrefabs, (int)type);
    }

    /// <summary>
    /// An inactive instance of the prefab, or null when no prefab is set for the type.
    /// </summary>
    private GameObject GetPooledObject(GameObject[] prefabs, int type)
    {
        if (type >= prefabs.Length || !prefabs[type])
        {
            return null;
        }

        List<GameObject> instances;
        if (!pool.TryGetValue(prefabs[type], out instances))
        {
            instances = new List<GameObject>();
            pool[prefabs[type]] = instances;
        }

        foreach (GameObject instance in instances)
        {
            if (!instance.activeSelf)
            {
                return instance;
            }
        }

        GameObject newInstance = Instantiate(prefabs[type]);
        newInstance.SetActive(false);
        instances.Add(newInstance);
        return newInstance;
    }
}
