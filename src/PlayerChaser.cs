using UnityEngine;

public class PlayerChaser : MonoBehaviour
{

    public static float maxSpeedForChaser;

    private Transform player;

	// Use this for initialization
	void Awake () {

        // LevelController.current must already exist when this runs.
        player = LevelController.current.GetPlayerObject().transform;
    }

	// Update is called once per frame
	void FixedUpdate () {

        if (!LevelController.pause)
        {
            // Only the player's x is followed; the chaser keeps its own height and depth and does
            // not move while paused.
            transform.position = new Vector3(player.position.x, transform.position.y, transform.position.z);
        }
    }
}
