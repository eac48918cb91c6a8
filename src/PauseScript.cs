using UnityEngine;

public class PauseScript : MonoBehaviour
{
    /// Logic for the pause panel
    public void ClickPlay()
    {
        gameObject.SetActive(false);
        Time.timeScale = 1f;
    }

    
}
