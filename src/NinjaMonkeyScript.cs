/*
 * Drives a ninja-star tower. While unplaced it tracks the mouse across points that
 * map.GetPlacement permits, and a left click settles it and turns it active. Active towers refresh
 * their target to the closest balloon within range every half second, turn toward it and throw
 * stars at firerate. Each star is switched fully on before being aimed. Left-clicking a
 * NinjaMonkey-tagged object moves that tower's UI onto it and toggles the UI canvas.
 */
using UnityEngine;
using UnityEngine.UI;

public class NinjaMonkeyScript : MonoBehaviour
{
    private MapManager map;
    public bool active;
    public Transform balloon;
    public float speed = 5f;
    public float range = 5f;

    private bool purchaseReady;

    private bool Uiready;

    public float firerate = 1f;
    private float fireCountdown;
    

    public Transform shootingPoint;
    public GameObject dart;
    public GameObject UI;
    

    public void Awake() {
        map = GameObject.FindObjectOfType<MapManager>();
    }

    // Start is called before the first frame update
    void Start()
    {
        active = false;
        purchaseReady = false;
        Uiready = false;
        //Checks every half a sec if a balloon has gone into range
        InvokeRepeating("UpdateTarget", 0f, 0.5f);
    }

    // Update is called once per frame
    void Update()
    {

        // All unplaced towers take the same left click. A right click only clears purchaseReady
        // and leaves active true, so a planted tower stays where it is.
        if (Input.GetMouseButtonDown(0) && !purchaseReady)
        {
            active = true;
            purchaseReady = true;
        }
        else if (Input.GetMouseButtonDown(1) && purchaseReady)
        {
            purchaseReady = false;
        }

        if (!active)
        {

            //Transforms where user clicked to a worldpoint vector 3
            Vector3 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            // Without zeroing z the tower would sit at the camera's depth rather than on the map
            // plane.
            pos.z = 0.0f;

            //Changes the monkey position when iteraring
            if (map.GetPlacement(pos))
            {
                transform.position = pos;
            }
        }
        else if(active)
        {
            ifMouseClicked();
            // Skipping the countdown while there is no target keeps shots from piling up during
            // quiet spells.
            if (balloon == null)
                return;

            MonkeyLookatBalloon();

            //Firerate 
            if (fireCountdown <= 0f)
            {
                Shoot();
                // firerate 1 means one star per second. Because fireCountdown starts at 0, the
                // first star leaves on the first frame a target exists.
                fireCountdown = 1f / firerate;
            }
            fireCountdown -= Time.deltaTime;
        }

    }

    void MonkeyLookatBalloon()
    {
        //Vector of balloon and monkey distances
        Vector2 dif = balloon.position - transform.position;

        //Angle between 2 vector points
        float angle = Mathf.Atan2(dif.y, dif.x) * Mathf.Rad2Deg;

        Quaternion lookRotation = Quaternion.AngleAxis(angle, Vector3.forward);

        //Smooth transition between current and next rotation
        transform.rotation = Quaternion.Slerp(transform.rotation, lookRotation, speed * Time.deltaTime);

    }

    void Shoot()
    {

        //Creates a copy on prefab
        GameObject ninjaStarGO = Instantiate(dart, shootingPoint.transform.position, shootingPoint.transform.rotation);
        // The renderer, script and collider are switched on so the new star can be seen, can move
        // and can register hits.
        SetNinjaStarActive(ninjaStarGO);
        NinjaStarScript nstar = ninjaStarGO.GetComponent<NinjaStarScript>();

        if (nstar != null)
        {
            // The star's Start reads this target to fix its heading, so it has to be set before
            // the star's first frame.
            nstar.SeekTarget(balloon);
        }
    }

    void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(transform.position, range);
    }


    //Looks for a balloon in range and sets it as the
    //current target
    void UpdateTarget()
    {
        GameObject[] balloons = GameObject.FindGameObjectsWithTag("Balloon");
        float shortestDistance = Mathf.Infinity;
        GameObject nearestBalloon = null;

        foreach (GameObject balloon in balloons)
        {
            //Calculate distance from cur position to the balloon fount
            float distToBalloon = Vector3.Distance(transform.position, balloon.transform.position);

            //Check for the shortest distance
            if (distToBalloon < shortestDistance)
            {
                shortestDistance = distToBalloon;
                nearestBalloon = balloon;
            }
        }

        //If there was a balloon close enough its going to be our current target
        if (nearestBalloon != null && shortestDistance <= range)
        {
            balloon = nearestBalloon.transform;
        }
        else
        {
            // Clearing the target makes Update return early, so the tower stops turning and
            // firing.
            balloon = null;
        }
    }

    void ifMouseClicked()
    {
        RaycastHit hit;

        //Creates ray from the camera
        if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, 100))
        {
            GameObject[] monkeys = GameObject.FindGameObjectsWithTag("NinjaMonkey");

            //Searches Wich monkey was clicked
            for (int i = 0; i < monkeys.Length; i++)
            {
                //Hit is not null
                //If the collider clicked is equal to an monkey
                if (hit.transform != null && hit.transform.gameObject == monkeys[i].gameObject && monkeys[i] == gameObject)
                {
                    // Only the clicked tower takes its click, so Uiready is that tower's own.
                    if(Input.GetMouseButtonDown(0))
                    {
                        monkeys[i].GetComponent<NinjaMonkeyScript>().UI.transform.position = monkeys[i].transform.position;
                        monkeys[i].GetComponent<NinjaMonkeyScript>().UI.GetComponentInChildren<Canvas>().enabled = true;
                        
                        // The first click reveals the canvas and arms Uiready; the following click
                        // reveals it and hides it again in the same frame, then disarms Uiready.
                        if (Input.GetMouseButtonDown(0) && Uiready)
                        {
                            monkeys[i].GetComponent<NinjaMonkeyScript>().UI.GetComponentInChildren<Canvas>().enabled = false;
                            Uiready = false;
                            break;
                        }
                        Uiready = true;
                    }
                    
                }
            }

        }
    }
    void SetNinjaStarActive(GameObject newStar)
    {
        //Turns all ninja stars components ON that
        //may had been turned of for other stars using the pool
        newStar.GetComponent<SpriteRenderer>().enabled = true;
        newStar.GetComponent<NinjaStarScript>().enabled = true;
        newStar.GetComponent<BoxCollider>().enabled = true;
    }

    void SetNinjaStarInactive()
    {
        //Turns the ninja star prefab components ON
        dart.GetComponent<SpriteRenderer>().enabled = true;
        dart.GetComponent<NinjaStarScript>().enabled = true;
        dart.GetComponent<BoxCollider>().enabled = true;
    }
}
