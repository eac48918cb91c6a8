using UnityEngine;

public class GameMenu : MonoBehaviour
{
    public GameObject pauseMenu;

    // when clicked on the pause button the game would stop running and the panel would be active
    public void ClickPause()
    {
        pauseMenu.SetActive(true);
        Time.timeScale = 0f;
    }
}
