using UnityEngine;

public class GameManager : MonoBehaviour
{
    // The level handed to the game scene.
    public static int level_no;
}
