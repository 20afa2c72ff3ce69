using UnityEngine;

public class store : MonoBehaviour
{
    // While it is true the store owns the screen.
    public bool is_store_selected;
    public int total_coins;

    public void updateCoins()
    {
        total_coins = PlayerPrefs.GetInt("total_coins");
    }
}
