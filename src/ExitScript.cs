using UnityEngine;

public class ExitScript : MonoBehaviour
{
    //Exits application easily straight forward
    public void Exit()
    {
        Application.Quit();
    }

   
}
