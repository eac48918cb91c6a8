/*
 * Drives a cannon tower. Before placement it follows the mouse over points that map.GetPlacement
 * accepts, and a left click fixes it in place and makes it active. Once active it retargets the
 * nearest balloon in range every half second, turns toward that balloon and fires cannonballs at
 * firerate. A left click on a Cannon-tagged object moves that cannon's UI onto it and toggles the
 * UI canvas.
 */
using UnityEngine;

public class CannonScript : MonoBehaviour
{
    private MapManager map;
    public bool active;
    public Transform balloon;
    public float speed = 5f;
    public float range = 5f;

    private bool purchaseReady;

    private bool Uiready;

    public float firerate = 0.5f;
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
        // Every tower not yet placed reacts to the same left click. Right click clears only
        // purchaseReady, and nothing here sets active back to false, so a placed cannon stays put.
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
            // The converted point takes its z from the camera, so z is zeroed to put the tower on
            // the map plane.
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
            // Returning here also pauses the countdown, so time spent without a target does not
            // build up extra shots.
            if (balloon == null)
                return;

            MonkeyLookatBalloon();

            //Firerate 
            if (fireCountdown <= 0f)
            {
                Shoot();
                // The gap between shots is 1/firerate seconds, so firerate 0.5 gives one
                // cannonball every 2 seconds. The first shot fires on the first frame that has a
                // target, because fireCountdown starts at 0.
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
        GameObject cannonballGO = Instantiate(dart, shootingPoint.transform.position, shootingPoint.transform.rotation);
        SetCannonballActive(cannonballGO);
        CBallScript cannonball = cannonballGO.GetComponent<CBallScript>();

        if (cannonball != null)
        {
            // Must run before the cannonball's Start, which reads the target to fix its flight
            // direction on its first frame.
            cannonball.SeekTarget(balloon);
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
            balloon = null;
        }
    }

    void ifMouseClicked()
    {
        RaycastHit hit;

        //Creates ray from the camera
        if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, 100))
        {
            GameObject[] cannons = GameObject.FindGameObjectsWithTag("Cannon");

            //Searches Wich monkey was clicked
            for (int i = 0; i < cannons.Length; i++)
            {
                //Hit is not null
                //If the collider clicked is equal to an monkey
                if (hit.transform != null && hit.transform.gameObject == cannons[i].gameObject && cannons[i] == gameObject)
                {
                    // Only the clicked cannon takes its click, so Uiready is that cannon's own.
                    if(Input.GetMouseButtonDown(0))
                    {
                        cannons[i].GetComponent<CannonScript>().UI.transform.position = cannons[i].transform.position;
                        cannons[i].GetComponent<CannonScript>().UI.GetComponentInChildren<Canvas>().enabled = true;
                        
                        // The first click shows the canvas and sets Uiready. A later click shows
                        // it and then hides it in the same frame, and resets Uiready.
                        if (Input.GetMouseButtonDown(0) && Uiready)
                        {
                            cannons[i].GetComponent<CannonScript>().UI.GetComponentInChildren<Canvas>().enabled = false;
                            Uiready = false;
                            break;
                        }
                        Uiready = true;
                    }
                    
                }
            }

        }
    }

    void SetCannonballActive(GameObject newCannonball)
    {
        //Turns all cannonballs components ON that
        //may had been turned of for other cannonballse using the pool
        newCannonball.GetComponent<MeshRenderer>().enabled = true;
        newCannonball.GetComponent<CBallScript>().enabled = true;
        newCannonball.GetComponent<SphereCollider>().enabled = true;
    }
}
