/*
 * Tracks the player's remaining health, shows it on a UI text every frame, and halts play once it
 * runs out. Health starts at 5 in Start. When Update sees it at or below zero, it calls GameOver.
 * GameOver reveals the game-over sprite and switches off the scripts on every tower and its UI
 * panel, every balloon and the shop, finding each by tag or by name.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class EndPointScript : MonoBehaviour
{
    //global variables to display the health and the gameover sprite
    public int health;
    public Text text;
    public GameObject gameover;

    // Start is called before the first frame update
    void Start()
    {
        health = 5;
        // The game-over sprite stays hidden until GameOver turns its renderer back on.
        gameover.GetComponent<SpriteRenderer>().enabled = false;
    }

    //shows the health and triggers the gameover when it runs out
    void Update()
    {
        text.text = "HEALTH: " + health;
        // Nothing here raises health again, so once it reaches zero GameOver runs on every
        // following frame.
        if (health <= 0)
        {
            GameOver();

        }
    }

    //every monkey inside lists of the game gets disabled due to showing the gameover
    public void GameOver()
    {
        gameover.GetComponent<SpriteRenderer>().enabled = true;
        GameObject[] SuperMonkeys = GameObject.FindGameObjectsWithTag("SuperMonkey");
        for(int i = 0; i < SuperMonkeys.Length; i++)
        {
            SuperMonkeys[i].GetComponent<SuperMonkey>().enabled = false;
            // Each tower's UI field points to the panel made for it at purchase, so that panel's
            // UIScript is switched off too and stops refreshing its prices.
            SuperMonkeys[i].GetComponent<SuperMonkey>().UI.GetComponent<UIScript>().enabled = false;
        }
        GameObject[] DartMonkeys = GameObject.FindGameObjectsWithTag("DartMonkey");
        for (int i = 0; i < DartMonkeys.Length; i++)
        {
            DartMonkeys[i].GetComponent<DartMonkeyScript>().enabled = false;
            DartMonkeys[i].GetComponent<DartMonkeyScript>().UI.GetComponent<UIScript>().enabled = false;
        }
        GameObject[] NinjaMonkeys = GameObject.FindGameObjectsWithTag("NinjaMonkey");
        for (int i = 0; i < NinjaMonkeys.Length; i++)
        {
            NinjaMonkeys[i].GetComponent<NinjaMonkeyScript>().enabled = false;
            NinjaMonkeys[i].GetComponent<NinjaMonkeyScript>().UI.GetComponent<UIScript>().enabled = false;
        }
        GameObject[] Cannons = GameObject.FindGameObjectsWithTag("Cannon");
        for (int i = 0; i < Cannons.Length; i++)
        {
            Cannons[i].GetComponent<CannonScript>().enabled = false;
            Cannons[i].GetComponent<CannonScript>().UI.GetComponent<UIScript>().enabled = false;
        }
        GameObject[] Balloons = GameObject.FindGameObjectsWithTag("Balloon");
        for (int i = 0; i < Balloons.Length; i++)
        {
            Balloons[i].GetComponent<BalloonScript>().enabled = false;
            // Disabling FollowThePath as well leaves each balloon frozen where it is.
            Balloons[i].GetComponent<FollowThePath>().enabled = false;
        }
        // The shop is found by the object name "Shop"; disabling it stops its per-frame cash
        // refresh.
        GameObject.Find("Shop").GetComponent<ShopManagerScrip>().enabled = false;
    }

}
