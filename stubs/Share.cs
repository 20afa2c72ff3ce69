// Stand-in for the platform's share sheet: CallToShare prints the text that it would hand over.
using UnityEngine;

public class Share : MonoBehaviour
{
    public void CallToShare()
    {
        Debug.Log("Share https://play.google.com/store/apps/details?id=" + Application.identifier);
    }
}
