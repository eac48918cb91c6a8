/*
 * Toggles the panel on or off with each OpenPanl call, and does nothing while Panel is unset.
 */
using UnityEngine;

public class OptionsOpenScript : MonoBehaviour
{
    public GameObject Panel;

    // Logic for the option panel
    public void OpenPanl()
    {
        if (Panel != null)
        {
            bool isActive = Panel.activeSelf;
            Panel.SetActive(!isActive);
        }
    }
}
