/*
 * StartGame saves a "Privacy" string in PlayerPrefs and hides the privacy panel.
 */
using UnityEngine;

public class PrivacyManager : MonoBehaviour
{
    public GameObject mPrivacyPanel;

    void Update()
    {

    }

    public void StartGame()
    {
        PlayerPrefs.SetString("Privacy","ture");

        mPrivacyPanel.SetActive(false);
    }

}
