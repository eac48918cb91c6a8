using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SuperMonkey : MonoBehaviour
{
    private MapManager map;
    public float speed = 5f;
    public float range = 6f;
    public Transform balloon;
    public bool active;
    public bool purchaseReady;
    private bool Uiready;

    private float fireCountdown;
    public float firerate = 2f;

    //used for the the ability to sell objects 
    public GameObject UI;

    //shoot point at the child object 
    public Transform shootingPoint;
    public GameObject dart;

    public void Awake()
    {
        map = FindObjectOfType<MapManager>();
    }

    void Start()
    {
        active = false;
        purchaseReady = false;
        InvokeRepeating("UpdateTarget", 0f, 0.5f);
    }

    void Update()
    {
        //This is the cancelationProcess if there was a mistake to place a monkey
        //Look into the shop manager to see how the monkey spawns
        //When monkey spawns must be disabled until the player have decided to put it in a given field
        if (Input.GetMouseButtonDown(0) && purchaseReady == false)
        {
            active = true;
            purchaseReady = true;
        }
        else if (Input.GetMouseButtonDown(1) && purchaseReady == true)
        {
            purchaseReady = false;
        }

        if (active == false)
        {
            //converts the mouse position to a world point
            Vector3 placement = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            placement.z = 0;

            if (map.GetPlacement(placement))
            {
                transform.position = placement;
            }
        }
        else if (active == true)
        {

            ifMouseClicked();
            if (balloon == null)
            {
                return;
            }



            MonkeyLookatBalloon();

            if (fireCountdown <= 0f)
            {
                Shoot();
                fireCountdown = 1f / firerate;

            }

            fireCountdown -= Time.deltaTime;



        }

    }

    //calculation to compute the angle from the dart
    void MonkeyLookatBalloon()
    {
        Vector2 dif = balloon.position - transform.position; //dif is the vector towards the balloon
        Quaternion newAngle = Quaternion.AngleAxis(Mathf.Atan2(dif.y, dif.x) * Mathf.Rad2Deg, Vector3.forward); //depends with the sprites in the game 
        //newAngle is updated so it would look towards the balloon
        transform.rotation = Quaternion.Slerp(transform.rotation, newAngle, speed * Time.deltaTime); //to smooth the update to newAngle towards the balloon 
    }
    /*
     * calls when the game window is selecting the monkey 
     */
    void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(transform.position, range);
    }

    /*
     * needed to shoot the balloon or the initial prefab that shoots the balloon
     * a bullet is spawned each time the monkey wants to shoot
     */
    void Shoot()
    {
        GameObject dartGO = Instantiate(dart, shootingPoint.transform.position, shootingPoint.transform.rotation);
        BulletScript bullet = dartGO.GetComponent<BulletScript>();

        if (bullet != null)
        {
            bullet.SeekTarget(balloon);
        }

    }
    /*
     when we place the dart monkey in one of the empty spaces in our game
     the monkey need to scan for nearby balloon based on the range of the monkey 
     set from the created circle of the monkey
     if the balloon is closer then it is going to attack based on the limits 
     else it is going to move out of the range.      

     */

    void UpdateTarget()
    {

        GameObject[] balloons = GameObject.FindGameObjectsWithTag("Balloon");
        float shortestDistance = Mathf.Infinity;
        GameObject nearestBalloon = null;
        //the distance of the balloons gets calculated from the monkey
        foreach (GameObject balloon in balloons)
        {
            float distance = Vector3.Distance(transform.position, balloon.transform.position);
            if (distance < shortestDistance)
            {
                shortestDistance = distance;
                nearestBalloon = balloon;
            }
        }
        //monkey can only kill one balloon at the time.
        if (nearestBalloon != null && shortestDistance <= range)
        {
            balloon = nearestBalloon.transform;
        }
        else
        {
            balloon = null;
        }

    }
    //ifMouseClicked(); is called in update function
    //if the monkey was clicked its UI is shown or hidden

    void ifMouseClicked()
    {

        RaycastHit hit;
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

        if (Physics.Raycast(ray, out hit, 100))
        {


            GameObject[] SuperMonkeys = GameObject.FindGameObjectsWithTag("SuperMonkey");

            for (int i = 0; i < SuperMonkeys.Length; i++)
            {
                if (hit.transform != null && hit.transform.gameObject == SuperMonkeys[i].gameObject && SuperMonkeys[i] == gameObject && Input.GetMouseButtonDown(0))
                {
                    SuperMonkeys[i].GetComponent<SuperMonkey>().UI.transform.position = SuperMonkeys[i].transform.position;
                    SuperMonkeys[i].GetComponent<SuperMonkey>().UI.GetComponentInChildren<Canvas>().enabled = true;

                    if (Input.GetMouseButtonDown(0) && Uiready == true)

                    {
                        SuperMonkeys[i].GetComponent<SuperMonkey>().UI.GetComponentInChildren<Canvas>().enabled = false;
                        Uiready = false;
                        break;
                    }
                    Uiready = true;
                }

            }

        }



    }

}
