/*
 * Moves a cannonball straight toward its target's position at spawn time. On touching a balloon it
 * explodes, damaging up to maxballoonsdamaged balloons that a physics overlap finds inside
 * explosionRadius, and then destroys itself. Each damaged balloon gives one point of score and
 * loses one health from its animator's Health and from its BalloonScript field. A balloon whose
 * health reaches zero is popped.
 */
using UnityEngine;

public class CBallScript : MonoBehaviour
{
    public float speed = 100f;
    private Transform target;
    private Vector3 dir;
    private float distanceThisFrame;

    public float explosionRadius;

    public int damageB;
    public int maxballoonsdamaged;
    Animator anim;
    // Start is called before the first frame update
    void Start()
    {
        dir = target.position - transform.position;
        // Start overwrites the inspector values with radius 2, damage 1 and two balloons per
        // blast, so a hit takes the explode branch.
        explosionRadius = 2f;
        damageB = 1;

        maxballoonsdamaged = 2;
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

        //Bullet coodinates are changed to move direction with speed respecting frames
        distanceThisFrame = speed * Time.deltaTime;
        transform.Translate(dir.normalized * distanceThisFrame, Space.World);

        //Destroys the bullets if the screen boundaries are reached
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
            if (explosionRadius > 0f)
            {
                explode();
                Destroy(gameObject);
            }
            else
            {
                damage(other);
            }
        }
    }

    void damage(Collider other)
    {
        anim = other.GetComponent<BalloonScript>().balloonanim;

        //If the passed balloon has an Animator
        //Handles money gain and also damage

        if (anim != null)
        {
            // Health is read from the animator, which dart and star hits lower too.
            int balloonHealth = anim.GetInteger("Health");
            GameObject.Find("Main Camera").GetComponent<GeneralScript>().score += damageB;

            balloonHealth -= damageB;
            other.transform.GetComponent<BalloonScript>().balloonHealth--;
            anim.SetInteger("Health", balloonHealth);

            if (anim.GetInteger("Health") <= 0)
            {
                other.transform.GetComponent<BalloonScript>().Ondeath(other.gameObject);
                Destroy(gameObject);
            }
        }
    }

    void explode()
    {
        int balloonsAffected = maxballoonsdamaged;
        // OverlapSphere returns colliders in no set order, so when more balloons are inside the
        // radius the two that are damaged are not picked by distance. For example, with three
        // balloons within 2 units, only the first two in the array lose health.
        Collider [] collidersAffected = Physics.OverlapSphere(transform.position, explosionRadius);
        //For each collider hit with the explosion radius
        //We access the balloon obj
        foreach (Collider nearobj in collidersAffected)
        {
            if (nearobj.tag == "Balloon" && balloonsAffected > 0)
            {
                damage(nearobj);
                balloonsAffected--;
            }
        }
    }
}
