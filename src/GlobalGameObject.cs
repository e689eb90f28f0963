/*
 * Seeds PlayerPrefs on first run and writes only keys not yet present, so values from earlier runs
 * are kept. It sets a time limit per level, lock flags for levels and vehicles 2 and up, vehicle
 * prices and the starting cash. removeBucks subtracts from the stored cash and saves it.
 */
using UnityEngine;

/// <summary>
/// Writes the first-run values of the levels, the vehicles and the player's cash, and takes payments.
/// </summary>
public class GlobalGameObject : MonoBehaviour
{
    #region MonoBehaviour Functions

    void Awake()
    {
        for (int n = 1; n <= 10; n++)
        {
            if (!PlayerPrefs.HasKey("level" + n + "Time"))
            {
                // Level n gets 120 + 30(n − 1) seconds, so level 1 has 120 and level 10 has 390.
                PlayerPrefs.SetFloat("level" + n + "Time", 120 + 30 * (n - 1));
            }

            if (n > 1 && !PlayerPrefs.HasKey("level" + n + "Locked"))
            {
                PlayerPrefs.SetInt("level" + n + "Locked", 1);
            }
        }

        for (int n = 1; n <= 5; n++)
        {
            if (!PlayerPrefs.HasKey("vehicle" + n + "Price"))
            {
                // Vehicle 1 costs 0 and vehicle 5 costs 4000.
                PlayerPrefs.SetInt("vehicle" + n + "Price", 1000 * (n - 1));
            }

            if (n > 1 && !PlayerPrefs.HasKey("vehicle" + n + "Locked"))
            {
                PlayerPrefs.SetInt("vehicle" + n + "Locked", 1);
            }
        }

        if (!PlayerPrefs.HasKey("PlayerCash"))
        {
            PlayerPrefs.SetInt("PlayerCash", 1500);
        }
        PlayerPrefs.Save();
    }
    #endregion

    public void removeBucks(int amount)
    {
        PlayerPrefs.SetInt("PlayerCash", PlayerPrefs.GetInt("PlayerCash") - amount);
        PlayerPrefs.Save();
    }
}
