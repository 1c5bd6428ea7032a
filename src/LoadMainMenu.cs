/*
 * Drives a loading screen: a coroutine starts loading build-index scene 1 asynchronously with
 * activation held back, and Update eases a child Slider toward the load progress, shows it as a
 * percentage and lets the scene activate once the bar reads 100%.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LoadMainMenu : MonoBehaviour
{
    private Slider slide;
    private Text text;
  
    void Start()
    {
        Debug.Log("开始加载");
        slide = transform.Find("Slider").GetComponent<Slider>();
        slide.value = 0;
        text = transform.Find("Text").GetComponent<Text>();
        StartCoroutine(StartLoad());
    }

    IEnumerator StartLoad()
    {
     
        asyncOperation = SceneManager.LoadSceneAsync(1);
     
        asyncOperation.allowSceneActivation = false;
        yield break;
    }

    private float loadProcess;
    private AsyncOperation asyncOperation;
    private float loadingSpeed = 1;

    void Update()
    {
        if (asyncOperation != null)
        {
            loadProcess = asyncOperation.progress;
            // While activation is held, Unity keeps progress at 0.9, so that value is treated as a
            // finished load.
            if (loadProcess >= 0.9f)
            {
                loadProcess = 1f;
            }

            if (loadProcess != slide.value)
            {
                slide.value = Mathf.Lerp(slide.value, loadProcess, Time.deltaTime * loadingSpeed);
                // Lerp only approaches its target, so the bar snaps once within 0.01; without this
                // it would never reach 1, and the 100% check below would never pass.
                if (Mathf.Abs(slide.value - loadProcess) < 0.01f)
                {
                    slide.value = loadProcess;
                }
            }
            text.text = string.Format("加载中 {0:F0}%", slide.value * 100);
            if ((int) ((slide.value * 100)) == 100)
            {
                asyncOperation.allowSceneActivation = true;
            }
        }
    }

}
