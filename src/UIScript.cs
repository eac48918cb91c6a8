/*
 * Drives the upgrade and sell panel that the shop creates for each tower. Update picks the current
 * upgrade and sell prices from the tower's tag and Upgradelevel and writes them to the two texts.
 * UpgradeMonkey1 and SellMonkey use whatever prices Update last set. Each tower can be upgraded
 * twice. An upgrade swaps in the next sprite, raises stats on the tower script and sometimes its
 * projectile, charges the cash held by GeneralScript on "Main Camera", and increments
 * Upgradelevel.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIScript : MonoBehaviour
{
    /// <summary>
    /// Set by ShopManagerScrip right after spawning; Update reads its tag every frame, so it must
    /// be assigned before then.
    /// </summary>
    public GameObject monkey;
    //Monkey Upgrade UI
    public Text UpgradeText;
    private int costtoUprgrade;

    //Monkey Sell UI
    public Text SellText;
    private int costtoSell;

    //marks how many times the monkey is upgraded
    public int Upgradelevel = 0;

    /// <summary>
    /// Each array needs at least two sprites: index 0 is shown after the first upgrade, index 1
    /// after the second.
    /// </summary>
    public Sprite[] dartMonkeySprites;
    public Sprite[] SuperMonkeySprites;
    public Sprite[] NinjaMonkeySprites;
    public Sprite[] CannonSprites;

    void Start()
    {
        Upgradelevel = 0;
    }


    void Update()
    {
        //when monkey is selected the tag displays the text for the pricing of upgrade and selling the monkey
        //upgradelevel allows the player to upgrade multiple times
        if(monkey.CompareTag("DartMonkey") == true)
        {
            // Upgradelevel only reaches 2; at that level no branch matches, so the texts keep
            // showing the level 1 prices.
            if (Upgradelevel == 0)
            {
                costtoUprgrade = 50;
                costtoSell = 25;
            }
            else if(Upgradelevel == 1)
            {
                // Example: a dart monkey costs 50 to buy, then 50 and 100 to upgrade, 200 in
                // total; selling returns 25 before any upgrade and 40 after one or two.
                costtoUprgrade = 100;
                costtoSell = 40;
            }      
        }
        else if (monkey.CompareTag("SuperMonkey") == true)
        {
            if (Upgradelevel == 0)
            {
                costtoUprgrade = 125;
                costtoSell = 65;
            }
            else if (Upgradelevel == 1)
            {
                costtoUprgrade = 200;
                costtoSell = 135;
            }
        }
        else if (monkey.CompareTag("NinjaMonkey") == true)
        {
            if (Upgradelevel == 0)
            {
                costtoUprgrade = 115;
                costtoSell = 55;
            }
            else if (Upgradelevel == 1)
            {
                costtoUprgrade = 175;
                costtoSell = 115;
            }
        }
        else if (monkey.CompareTag("Cannon") == true)
        {
            if (Upgradelevel == 0)
            {
                costtoUprgrade = 200;
                costtoSell = 125;
            }
            else if (Upgradelevel == 1)
            {
                costtoUprgrade = 275;
                costtoSell = 200;
            }
        }
        // A tag outside these four leaves both costs at their previous values, which start at 0.
        UpgradeText.text = "Upgrade  " + costtoUprgrade;
        SellText.text = "Sell  " + costtoSell;
    }

    public void UpgradeMonkey1()
    {
        if(monkey.CompareTag("DartMonkey"))
        {
            // The cash check uses costtoUprgrade from the last Update, which Update derived from
            // this same Upgradelevel.
            if(GameObject.Find("Main Camera").GetComponent<GeneralScript>().score >= costtoUprgrade && Upgradelevel == 0)
            {
                monkey.GetComponent<SpriteRenderer>().sprite = dartMonkeySprites[0];
                monkey.GetComponent<DartMonkeyScript>().range = 6f;
                // Cash is charged in the same branch as the stat changes, so a failed check leaves
                // both the tower and the cash untouched.
                GameObject.Find("Main Camera").GetComponent<GeneralScript>().score -= costtoUprgrade;
                // The higher level makes the next Update show the level 1 prices and sends the
                // next click to the second branch.
                ++Upgradelevel;
            }
            else if (GameObject.Find("Main Camera").GetComponent<GeneralScript>().score >= costtoUprgrade && Upgradelevel == 1)
            {
                monkey.GetComponent<SpriteRenderer>().sprite = dartMonkeySprites[1];
                monkey.GetComponent<DartMonkeyScript>().firerate = 1.5f;
                monkey.GetComponent<DartMonkeyScript>().range = 7f;
                GameObject.Find("Main Camera").GetComponent<GeneralScript>().score -= costtoUprgrade;
                // After the second upgrade Upgradelevel is 2 and neither branch runs again, so
                // later clicks cost nothing and change nothing.
                ++Upgradelevel;
            }
        }
        else if (monkey.CompareTag("SuperMonkey"))
        {
            if (GameObject.Find("Main Camera").GetComponent<GeneralScript>().score >= costtoUprgrade && Upgradelevel == 0)
            {
                monkey.GetComponent<SpriteRenderer>().sprite = SuperMonkeySprites[0];
                monkey.GetComponent<SuperMonkey>().firerate = 2.5f;
                monkey.GetComponent<SuperMonkey>().range = 7f;
                GameObject.Find("Main Camera").GetComponent<GeneralScript>().score -= costtoUprgrade;
                ++Upgradelevel;
            }
            else if (GameObject.Find("Main Camera").GetComponent<GeneralScript>().score >= costtoUprgrade && Upgradelevel == 1)
            {
                monkey.GetComponent<SpriteRenderer>().sprite = SuperMonkeySprites[1];
                monkey.GetComponent<SuperMonkey>().firerate = 3f;
                // This raises damageB on the object in the tower's dart field, which Shoot
                // instantiates for each bullet, so bullets spawned afterwards copy the extra
                // damage.
                monkey.GetComponent<SuperMonkey>().dart.GetComponent<BulletScript>().damageB++; 
                monkey.GetComponent<SuperMonkey>().range = 8;
                GameObject.Find("Main Camera").GetComponent<GeneralScript>().score -= costtoUprgrade;
                ++Upgradelevel;
            }
        }
        else if (monkey.CompareTag("NinjaMonkey"))
        {
            if (GameObject.Find("Main Camera").GetComponent<GeneralScript>().score >= costtoUprgrade && Upgradelevel == 0)
            {
                monkey.GetComponent<SpriteRenderer>().sprite = NinjaMonkeySprites[0];
                monkey.GetComponent<NinjaMonkeyScript>().firerate = 1.5f;
                monkey.GetComponent<NinjaMonkeyScript>().range = 6;
                // Here dart is the ninja star instance the shop made for this tower, so the extra
                // pop count stays on this tower's own projectile.
                monkey.GetComponent<NinjaMonkeyScript>().dart.GetComponent<NinjaStarScript>().ammountBalloonspop += 1;
                GameObject.Find("Main Camera").GetComponent<GeneralScript>().score -= costtoUprgrade;
                ++Upgradelevel;
            }
            else if (GameObject.Find("Main Camera").GetComponent<GeneralScript>().score >= costtoUprgrade && Upgradelevel == 1)
            {
                monkey.GetComponent<SpriteRenderer>().sprite = NinjaMonkeySprites[1];
                monkey.GetComponent<NinjaMonkeyScript>().firerate = 1.75f;
                monkey.GetComponent<NinjaMonkeyScript>().dart.GetComponent<NinjaStarScript>().damageB += 1;
                monkey.GetComponent<NinjaMonkeyScript>().range = 7;
                monkey.GetComponent<NinjaMonkeyScript>().dart.GetComponent<NinjaStarScript>().ammountBalloonspop += 1;
                GameObject.Find("Main Camera").GetComponent<GeneralScript>().score -= costtoUprgrade;
                ++Upgradelevel;
            }
        }
        else if (monkey.CompareTag("Cannon"))
        {
            if (GameObject.Find("Main Camera").GetComponent<GeneralScript>().score >= costtoUprgrade && Upgradelevel == 0)
            {
                monkey.GetComponent<SpriteRenderer>().sprite = CannonSprites[0];
                // Each cannon upgrade adds one to both explosionRadius and maxballoonsdamaged, so
                // two upgrades add 2 to each.
                monkey.GetComponent<CannonScript>().firerate = 1;
                monkey.GetComponent<CannonScript>().range = 6;
                monkey.GetComponent<CannonScript>().dart.GetComponent<CBallScript>().explosionRadius += 1f;
                monkey.GetComponent<CannonScript>().dart.GetComponent<CBallScript>().maxballoonsdamaged += 1;
                GameObject.Find("Main Camera").GetComponent<GeneralScript>().score -= costtoUprgrade;
                ++Upgradelevel;
            }
            else if (GameObject.Find("Main Camera").GetComponent<GeneralScript>().score >= costtoUprgrade && Upgradelevel == 1)
            {
                monkey.GetComponent<SpriteRenderer>().sprite = CannonSprites[1];
                monkey.GetComponent<CannonScript>().firerate = 1.5f;
                monkey.GetComponent<CannonScript>().dart.GetComponent<CBallScript>().explosionRadius += 1;
                monkey.GetComponent<CannonScript>().dart.GetComponent<CBallScript>().maxballoonsdamaged += 1;
                GameObject.Find("Main Camera").GetComponent<GeneralScript>().score -= costtoUprgrade;
                ++Upgradelevel;
            }
        }
    }
    public void SellMonkey()
    {
        // Pays out the sell price last set by Update; for a ninja monkey upgraded once, that is
        // 115.
        GameObject.Find("Main Camera").GetComponent<GeneralScript>().score += costtoSell;
        Destroy(monkey.gameObject);
        // The panel is destroyed along with its tower, so no panel is left behind without a tower.
        Destroy(gameObject);
    }
}
