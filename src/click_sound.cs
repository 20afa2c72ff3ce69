using UnityEngine;

// On the main camera: receives the "Click" that main_menu sends on every button.
public class click_sound : MonoBehaviour
{
    public AudioClip click;

    void Click()
    {
        // main_menu's settings write "yes" when the sound is muted.
        if (PlayerPrefs.GetString("Sound") != "yes")
        {
            GetComponent<AudioSource>().PlayOneShot(click);
        }
    }
}
