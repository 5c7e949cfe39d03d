/*
 * Enemy type with no members of its own, behaving as GenericEnemy.
 */
using UnityEngine;

public class SpiderMutant : GenericEnemy {

}
