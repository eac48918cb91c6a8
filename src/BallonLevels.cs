using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BallonLevels : MonoBehaviour
{
    //global variables for the spawner
    public GameObject enemy;
    private int waveCount = 1;
    private int maxWaveCount = 40;
    public float spawnRate = 0.6f;
    public float timeBetweenWaves = 5f;
    public int enemyCount = 5;

    //multiple balloon levels will confuse the player..
    //So I did simple math where if the wave count reaches 3 then blueballoons will spawn if 5 then greenballoons and 7 then PurpleBalloons
    //general look at the code fairly simple as of update, waveSpanwer
    public GameObject enemyGreen;
    public GameObject enemyPurple;
    public GameObject enemyBlue;
    public int GreenCount = 1;
    public int PurpleCount = 1;
    public int BlueCount = 1;
    private bool waveIsDone = true;

    void Update()
    {
        if (waveIsDone && waveCount <= maxWaveCount)
        {
            StartCoroutine(waveSpawner());
        }
    }

    //waveSpawner spawns the balloons and balloon levels
    IEnumerator waveSpawner()
    {
        waveIsDone = false;
        //time between waves
        yield return new WaitForSeconds(timeBetweenWaves);

        //spawns the default starting balloon
        for (int i = 0; i < enemyCount; i++)
        {
            GameObject clone = Instantiate(enemy);
            clone.GetComponent<SpriteRenderer>().enabled = true;
            clone.GetComponent<FollowThePath>().enabled = true;
            clone.GetComponent<BoxCollider>().enabled = true;
            yield return new WaitForSeconds(spawnRate);
        }
        //spawns the blue balloons
        if (waveCount >= 3)
        {
            for (int i = 0; i < BlueCount; i++)
            {
                GameObject clone = Instantiate(enemyBlue);
                clone.GetComponent<SpriteRenderer>().enabled = true;
                clone.GetComponent<FollowThePath>().enabled = true;
                clone.GetComponent<BoxCollider>().enabled = true;
                yield return new WaitForSeconds(spawnRate);
            }
            BlueCount += 2;
        }
        if (waveCount >= 5)
        {
            for (int i = 0; i < GreenCount; i++)
            {
                GameObject clone = Instantiate(enemyGreen);
                clone.GetComponent<SpriteRenderer>().enabled = true;
                clone.GetComponent<FollowThePath>().enabled = true;
                clone.GetComponent<BoxCollider>().enabled = true;
                yield return new WaitForSeconds(spawnRate);
            }
            GreenCount += 2;
        }
        if (waveCount >= 7)
        {
            for (int i = 0; i < PurpleCount; i++)
            {
                GameObject clone = Instantiate(enemyPurple);
                clone.GetComponent<SpriteRenderer>().enabled = true;
                clone.GetComponent<FollowThePath>().enabled = true;
                clone.GetComponent<BoxCollider>().enabled = true;
                yield return new WaitForSeconds(spawnRate);
            }
            PurpleCount += 2;
        }
        enemyCount+=2;
        waveCount += 1;
        yield return new WaitForSeconds(timeBetweenWaves);
        waveIsDone = true;
    }
}
