/*
 * Debug button that cycles the run's camera target. Each click asks LevelCamaraManager to switch
 * cameras, and the child Text shows the name of the now-active target; the label is also refreshed
 * whenever the button is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

namespace CoinRush.Components
{
    public class CameraToggle : MonoBehaviour
    {
        public RunManager Run { get { return RunManager.Instance; } }

        public void OnEnable()
        {
            GetComponentInChildren<Text>().text = Run.GetComponent<LevelCamaraManager>().GetActiveTarget().name;
        }

        public void Awake()
        {
            GetComponent<Button>().onClick.AddListener(HandleClick);
        }

        private void HandleClick()
        {
            Run.GetComponent<LevelCamaraManager>().ChangeCamera();
            GetComponentInChildren<Text>().text = Run.GetComponent<LevelCamaraManager>().GetActiveTarget().name;
        }
    } 
}
