using UnityEngine;

public enum PowerUps
{
    Ammo
}

/// <summary>
/// Tells which power-up a level's pick-up or a HUD's power-up icon stands for.
/// </summary>
public class PowerUpScript : MonoBehaviour
{

    [SerializeField]
    internal PowerUps powerUpType;
}
