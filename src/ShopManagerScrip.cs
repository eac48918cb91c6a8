/*
 * Runs the tower shop: it shows the player's cash and spawns a tower when a buy button is pressed
 * and enough cash is held. Cash lives in the GeneralScript on the object named "Main Camera".
 * Update copies it into score each frame; each buy method checks that copy, then subtracts the
 * price from GeneralScript directly. Each purchase creates the tower at its button's position,
 * enables its renderer, tower script and collider, and pairs it with a new UI panel so UIScript
 * can later upgrade or sell it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ShopManagerScrip : MonoBehaviour
{
    //monkeys
    public GameObject dartMonkey;
    public GameObject SuperMonkey;
    public GameObject NinjaMonkey;
    public GameObject Cannon;

    //buttons from the shop end
    public GameObject button;
    public GameObject button2;
    public GameObject button3;
    public GameObject button4;

    //UI object
    public GameObject UI;
    public GameObject ninjastar;
    public GameObject Cannonball;

    //price for all monkeys
    public int score;
    public Text ScoreText;
    public int dartMonkeycost;
    public int SuperMonkeycost;
    public int NinjaMonkeycost;
    public int Cannoncost;

    // Start is called before the first frame update
    void Start()
    {
        // These prices overwrite whatever the inspector holds, so editor changes to them have no
        // effect once the scene starts.
        dartMonkeycost = 50;
        SuperMonkeycost = 125;
        NinjaMonkeycost = 100;
        Cannoncost = 150;
    }

    //gets score from the Game Manager 
    void Update()
    {
        ScoreText.text = "CASH : " + GameObject.Find("Main Camera").GetComponent<GeneralScript>().score;
        // score is written only here; the buy methods read it but never change it, so a purchase
        // shows up in score on the next Update.
        getScore(GameObject.Find("Main Camera").GetComponent<GeneralScript>().score);
    }

    //Purchasing monkey from the shop 
    //instantiating monkey at shop point
    //enabling monkey after instantiating
    //deducting its price as the shop gameobject has the script
    //Spawning the UI object too set to false
    //somehow when script is disabled, so the box colliders are gone too.
    public void buyDartMonkey()
    {
        // Example: with 60 cash, the dart monkey costing 50 is bought and 10 remains; with 40
        // cash, nothing happens.
        if(score >= dartMonkeycost)
        {
            GameObject clone = Instantiate(dartMonkey, button.transform.position, button.transform.rotation);
            clone.GetComponent<SpriteRenderer>().enabled = true;
            clone.GetComponent<DartMonkeyScript>().enabled = true;
            // The collider is what the tower's own raycast check hits when the player clicks it to
            // open its panel.
            clone.GetComponent<BoxCollider>().enabled = true;
            GameObject UIView = Instantiate(UI, clone.transform.position, clone.transform.rotation);
            // The tower and its panel keep references to each other: the tower shows and hides the
            // panel, and the panel upgrades, sells and destroys the tower.
            clone.GetComponent<DartMonkeyScript>().UI = UIView;
            UIView.GetComponent<UIScript>().monkey = clone;
            GameObject.Find("Main Camera").GetComponent<GeneralScript>().score -= dartMonkeycost;
        }
    }

    public void buySuperMonkey()
    {
        if (score >= SuperMonkeycost)
        {
            GameObject clone = Instantiate(SuperMonkey, button2.transform.position, button2.transform.rotation);
            clone.GetComponent<SpriteRenderer>().enabled = true;
            clone.GetComponent<SuperMonkey>().enabled = true;
            clone.GetComponent<BoxCollider>().enabled = true;
            
            GameObject UIView = Instantiate(UI, clone.transform.position, clone.transform.rotation);
            clone.GetComponent<SuperMonkey>().UI = UIView;
            UIView.GetComponent<UIScript>().monkey = clone;
            GameObject.Find("Main Camera").GetComponent<GeneralScript>().score -= SuperMonkeycost;
        }
    }

    public void buyNinjaMonkey()
    {
        if (score >= NinjaMonkeycost)
        {
            GameObject clone = Instantiate(NinjaMonkey, button3.transform.position, button3.transform.rotation);
            clone.GetComponent<SpriteRenderer>().enabled = true;
            clone.GetComponent<NinjaMonkeyScript>().enabled = true;
            clone.GetComponent<BoxCollider>().enabled = true;

            GameObject UIView = Instantiate(UI, clone.transform.position, clone.transform.rotation);
            clone.GetComponent<NinjaMonkeyScript>().UI = UIView;
            UIView.GetComponent<UIScript>().monkey = clone;
            // Ninja monkeys and cannons also get their own projectile instance stored as dart, so
            // upgrades that change that projectile's component stay on this tower's object.
            GameObject ninjaStar = Instantiate(ninjastar, clone.transform.position, clone.transform.rotation);
            clone.GetComponent<NinjaMonkeyScript>().dart = ninjaStar;
                       
            GameObject.Find("Main Camera").GetComponent<GeneralScript>().score -= NinjaMonkeycost;
        }
    }

    public void buyCannon()
    {
        if (score >= Cannoncost)
        {
            GameObject clone = Instantiate(Cannon, button4.transform.position, button4.transform.rotation);
            clone.GetComponent<SpriteRenderer>().enabled = true;
            clone.GetComponent<CannonScript>().enabled = true;
            clone.GetComponent<BoxCollider>().enabled = true;

            GameObject UIView = Instantiate(UI, clone.transform.position, clone.transform.rotation);
            clone.GetComponent<CannonScript>().UI = UIView;
            UIView.GetComponent<UIScript>().monkey = clone;
            // Same per-tower projectile as the ninja monkey; UIScript raises this instance's
            // explosion radius and damage count on each upgrade.
            GameObject bomb = Instantiate(Cannonball, clone.transform.position, clone.transform.rotation);
            clone.GetComponent<CannonScript>().dart = bomb;

            GameObject.Find("Main Camera").GetComponent<GeneralScript>().score -= Cannoncost;
        }
    }

    //GetScore of the GameManger object
    private void getScore(int _score)
    {
        score = _score;
    }


    //restart scenes here
    public void RestartScene()
    {
        // Reloads the scene named "SampleScene", the same scene SceneManagementScript opens for
        // the game.
        SceneManager.LoadScene("SampleScene");
    }

}
