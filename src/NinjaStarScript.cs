/*
 * Flies a ninja star straight toward its target's position at spawn time. Each balloon it touches
 * adds one to the score and lowers the Health on its animator by one, and the struck balloon is
 * popped when that value reaches zero. The star survives its first hit and is destroyed
 * on its second.
 */
using UnityEngine;

public class NinjaStarScript : MonoBehaviour
{
    public float speed = 100f;
    private Transform target;
    private Vector3 dir;
    private float distanceThisFrame;
    Animator anim;

    private int balloonHealth;
    public int ammountBalloonspop;

    public int damageB;

    // Start is called before the first frame update
    void Start()
    {
        dir = target.position - transform.position;
        // Start overrides inspector values, giving two pops per star and damage 1.
        ammountBalloonspop = 2;
        damageB = 1;
    }

    public void SeekTarget(Transform _target)
    {
        target = _target;
    }

    // Update is called once per frame
    void Update()
    {
        if (target == null)
        {
            Destroy(gameObject);
            return;
        }

        //Ninja star coodinates are changed to move direction with speed respecting frames
        distanceThisFrame = speed * Time.deltaTime;
        transform.Translate(dir.normalized * distanceThisFrame, Space.World);

        //Destroys the ninjas star if the screen boundaries are reached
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
                balloonHealth = anim.GetInteger("Health");

                //Drecreases balloon health, resets its animator and changes max ammount of balloons
                //A ninja star can pop
                balloonHealth -= damageB;
                anim.SetInteger("Health", balloonHealth);
                ammountBalloonspop--;
                // Destroy takes effect at the end of the frame, so the health check below still
                // runs on the last hit. For example, hits lower the count from 2 to 1, so the star
                // flies on, and then from 1 to 0, so the star is removed.
                if (ammountBalloonspop <= 0){
                    Destroy(gameObject);
                }
                //If balloon health reaches 0, the on death method is called
                if (anim.GetInteger("Health") <= 0)
                {
                    other.transform.GetComponent<BalloonScript>().Ondeath(other.gameObject);
                    
                }
            }
        }
    }
}
