/*
 * Holds the player's money, starting at 100, and the world-space view edges that projectiles check
 * to remove themselves after leaving the screen.
 */
using UnityEngine;

public class GeneralScript : MonoBehaviour
{
    public int score;

    public static float right;
    public static float left;
    public static float top;
    public static float bottom;

    // Start is called before the first frame update
    void Start()
    {
        score = 100;

        //Orthographic size gets half of vertical camera size
        top = Camera.main.orthographicSize;
        // Width follows from height times aspect, so size 5 at 16:9 gives right ≈ 8.89. The edges
        // are measured from the origin.
        right = top * Camera.main.aspect;

        //Left is the mirror of the right edge
        left = -right;

        //Up positive and down negative
        bottom = -top;

    }

    // Update is called once per frame
    void Update()
    {

    }
}
