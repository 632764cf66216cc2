using UnityEngine;

public class SimpleEnemy : MonoBehaviour
{
    //direction of Player
    GameObject lightSphere;

    //speed and direction
    public float speed;
    Vector3 direction;
    float angle;

    float distance;

    // Start is called before the first frame update
    void Start()
    {
        // The player is looked up once. If it is absent or destroyed later, the null check keeps
        // the enemy still.
        lightSphere = GameObject.FindGameObjectWithTag("_LightSphere");
    }

    // Update is called once per frame
    void Update()
    {
        if (lightSphere != null)
        {
            //direction of sphere
            direction = transform.position - lightSphere.transform.position;


            //distance between sphere and enemy
            distance = Vector2.Distance(transform.position, lightSphere.transform.position);

            //rotate/define enemy direction
            angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg + 90f;
            // The direction points from the player to the enemy. Adding 90 degrees turns the
            // enemy's local up axis toward the player.
            transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);

        /*---ENEMY AI---*/
            //if player is within distance, follow
            if (distance < 13.0f)
            {
                // The distance is measured in 2D, ignoring z. MoveTowards never overshoots the
                // player's position.
                transform.position = Vector3.MoveTowards(transform.position, lightSphere.transform.position, speed * Time.deltaTime);
            }
        }
    }

    void destroySimpleEnemy()
    {
        // Adds 5 to the shared score before the enemy is removed.
        ScoreManager.instance.score += 5;
        Destroy(gameObject);
    }

    void disableCollider()
    {
        GetComponent<CapsuleCollider2D>().enabled = false;
    }
}
