/*
 * Static sound and music mute flags, read and written without any instance.
 */
using UnityEngine;

public class GameManager1 : MonoBehaviour
{
    public static bool isSoundMute, isMusicMute;
}
