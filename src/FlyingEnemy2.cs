using UnityEngine;

/// <summary>
/// This class derives from GenericEnemy class.
/// </summary>
public class FlyingEnemy2 : GenericEnemy { 	
}
