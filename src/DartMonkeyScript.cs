/*
 * Drives a dart tower. Until it is placed it trails the mouse over points that map.GetPlacement
 * allows, and a left click plants it and makes it active. After that it picks the nearest balloon
 * within range twice a second, rotates toward it and throws darts at firerate. Clicking a
 * DartMonkey-tagged object moves that tower's UI onto it and toggles the UI canvas.
 */
using UnityEngine;
using UnityEngine.UI;

public class DartMonkeyScript : MonoBehaviour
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

        // One left click activates every dart tower that is still following the mouse. Right click
        // resets only purchaseReady, so an active tower is never moved again by this code.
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
            // The world point carries the camera's z, so it is flattened to 0 to sit on the map.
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
            // With no target the method returns before the countdown is lowered, so idle time
            // earns no stored shots.
            if (balloon == null)
                return;

            MonkeyLookatBalloon();

            //Firerate 
            if (fireCountdown <= 0f)
            {
                Shoot();
                // With firerate 1 the tower throws one dart per second. fireCountdown starts at 0,
                // so a newly found target is fired at immediately.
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

        // Builds a rotation about the screen's z axis from the Atan2 angle; a balloon to the left
        // gives 180 degrees.
        Quaternion lookRotation = Quaternion.AngleAxis(angle, Vector3.forward);

        //Smooth transition between current and next rotation
        transform.rotation = Quaternion.Slerp(transform.rotation, lookRotation, speed * Time.deltaTime);

    }

    void Shoot()
    {

        //Creates a copy on prefab
        GameObject dartGO = Instantiate(dart, shootingPoint.transform.position, shootingPoint.transform.rotation);
        BulletScript bullet = dartGO.GetComponent<BulletScript>();

        if (bullet != null)
        {
            // The dart's Start reads this target to set its direction, so this call must come
            // before the dart's first frame, which it does.
            bullet.SeekTarget(balloon);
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
            GameObject[] monkeys = GameObject.FindGameObjectsWithTag("DartMonkey");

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
                        monkeys[i].GetComponent<DartMonkeyScript>().UI.transform.position = monkeys[i].transform.position;
                        monkeys[i].GetComponent<DartMonkeyScript>().UI.GetComponentInChildren<Canvas>().enabled = true;
                        
                        // On the first click the canvas is shown and Uiready is set; on the next
                        // click it is shown and immediately hidden, and Uiready is cleared.
                        if (Input.GetMouseButtonDown(0) && Uiready)
                        {
                            monkeys[i].GetComponent<DartMonkeyScript>().UI.GetComponentInChildren<Canvas>().enabled = false;
                            Uiready = false;
                            break;
                        }
                        Uiready = true;
                    }
                    
                }
            }

        }
    }
}
