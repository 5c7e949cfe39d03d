/*
 * Animation-event handlers that reset the enemy's animator flags and pass shoot and melee moments
 * to its GenericEnemy events.
 */
using UnityEngine;

public class EventAnimatorController : MonoBehaviour {

    [SerializeField]
    private Animator enemyAnimator;

    [SerializeField]
    private GenericEnemy genericEnemy;

    private Transform target;

	// Use this for initialization
	void Start () {
        target = LevelController.current.GetPlayerObject().transform;
	}

    private void ResetHit()
    {
        enemyAnimator.SetBool("hit", false);
    }


    private void ResetMeleeAttack(float val)
    {
        enemyAnimator.SetFloat("melee", val);
        // GenericEnemy subscribes ActivateMeleeColliders to this event, so the melee colliders
        // switch on here.
        genericEnemy.TriggerEnemyMeleeEvent();
    }

    private void ResetShoot()
    {
        enemyAnimator.SetBool("shoot", false);
    }

    private void StartShoot()
    {
         genericEnemy.TriggerEnemyShootEvent();
    }

}
