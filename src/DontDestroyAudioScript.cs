/*
 * Keeps a single Music-tagged object playing across scene loads and destroys any later duplicate.
 */
using UnityEngine;

public class DontDestroyAudioScript : MonoBehaviour
{
    void Awake()
    {
        if (GameObject.FindGameObjectsWithTag("Music").Length > 1)
            Destroy(gameObject); //Destroys and removes Audio Prefab instances to avoid stacking sound
        DontDestroyOnLoad(gameObject);
    }
}
