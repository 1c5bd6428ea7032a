/*
 * OpenUrl hands a fixed web address to Application.OpenURL, which opens it outside the game.
 */
using UnityEngine;
using TMPro;

public class OpenHylink : MonoBehaviour
{
    public TextMeshProUGUI m_TextMeshPro;

    void Start()
    {

    }

    void Update()
    {

    }

    public void OpenUrl()
    {
        Application.OpenURL("http://www.yeekoogame.com/about/show.php?lang=cn&id=220");
    }
}
