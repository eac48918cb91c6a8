/*
 * Moves a dart in a straight line toward where its target stood when it spawned. On hitting a
 * balloon it adds one to the score, lowers the Health value on that balloon's animator by one and
 * pops the balloon when that value reaches zero. The dart tower calls SeekTarget right after
 * Instantiate and before Start runs, so target is already set when Start computes the direction.
 */
using UnityEngine;

public class BulletScript : MonoBehaviour
{
    public float speed = 100f;
    private Transform target;
    private Vector3 dir;
    private float distanceThisFrame;
    Animator anim;
    private int balloonHealth;

    public int damageB;

    // Start is called before the first frame update
    void Start()
    {
        // Direction is fixed once here, so the dart does not turn to follow a moving balloon.
        dir = target.position - transform.position;
        damageB = 1;
    }

    public void SeekTarget(Transform _target)
    {
        target = _target;
    }

    // Update is called once per frame
    void Update()
    {
        // A destroyed balloon compares equal to null in Unity, so the dart removes itself once its
        // target has gone.
        if (target == null)
        {
            Destroy(gameObject);
            return;
        }

        //Gives forward motion to the bullet sprite in the direction of the target
        distanceThisFrame = speed * Time.deltaTime;
        transform.Translate(dir.normalized * distanceThisFrame, Space.World);

        //Destroys bullets when they reach the outer bounds of the map 
        //Prevents RAM explosion
        if (transform.position.x > GeneralScript.right)
        {
            Destroy(this.gameObject);
        }
        if (transform.position.x < GeneralScript.left)
        {
            Destroy(this.gameObject);
        }
        if (transform.position.y > GeneralScript.top)
        {
            Destroy(this.gameObject);
        }
        if (transform.position.y < GeneralScript.bottom)
        {
            Destroy(this.gameObject);
        }

    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag.Equals("Balloon"))
        {
            anim = other.GetComponent<BalloonScript>().balloonanim;
            if (anim != null)
            {
                //If the passed balloon has an Animator
                //Handles money gain
                GameObject.Find("Main Camera").GetComponent<GeneralScript>().score += damageB;

                // Reads Health at the hit, so damage from other darts counts.
                balloonHealth = anim.GetInteger("Health");
                balloonHealth -= damageB;
                anim.SetInteger("Health", balloonHealth);

                if (anim.GetInteger("Health") <= 0)
                {
                    other.transform.GetComponent<BalloonScript>().Ondeath(other.gameObject);
                    
                }
                Destroy(gameObject);
            }
        }
    }
}
