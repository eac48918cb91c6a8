using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneManagementScript : MonoBehaviour
{

    //unity built in scene management system with given scene names
    public void GotoMainScene()
    {
        SceneManager.LoadScene("MainScene");
    }

    public void GotoMenuScene()
    {
        SceneManager.LoadScene("MenuScene");
    }

    public void GotoGameScene()
    {
        SceneManager.LoadScene("SampleScene");
    }

}
