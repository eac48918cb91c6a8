/*
 * Holds a balloon's health and mirrors it into the balloon's Animator. When the balloon dies it
 * plays the pop sound and removes the balloon after a short delay. When it touches the end point
 * it subtracts its remaining health from the end point's health and destroys itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BalloonScript : MonoBehaviour
{
    public AudioClip Balloonpopsound;
    public Animator balloonanim;
    public int balloonHealth;


    // Start is called before the first frame update
    void Start()
    {
        // Seeds the animator's Health value, which every hit reads and lowers.
        balloonanim.SetInteger("Health", balloonHealth);
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void Ondeath(GameObject coin)
    {
        PlaySound(Balloonpopsound);
        StartCoroutine(waitFor(coin));
    }

    IEnumerator waitFor(GameObject coin)
    {
        yield return new WaitForSeconds(0.4f);
        Destroy(coin);
    }

    void PlaySound(AudioClip soundName)
    {
        AudioSource audio = GetComponent<AudioSource>();
        // Restarts playback only when the source is silent or holds a different clip, so a pop
        // that is already playing is not cut off.
        if(!audio.isPlaying || audio.clip != soundName)
        {
            audio.clip = soundName;
            audio.Play();
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag.Equals("EndPoint"))
        {
            if(other.transform.GetComponent<EndPointScript>().health > 0)
            {
                other.gameObject.GetComponent<EndPointScript>().health -= balloonanim.GetInteger("Health");
            }
            Destroy(gameObject);
        }
    }
}
