/*
 * Wires each camera button to one camera node: the button at index i activates CameraNodes[i] and
 * deactivates every other node. Initialize must run before any click, and returns the GameObject.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace CoinRush.Components.UIComponents.DebugUI
{
    public class DebugCameraSetup : MonoBehaviour
    {
        public List<GameObject> CameraNodes { get; private set; }

        public List<Button> CameraButtons;

        public GameObject Initialize(List<GameObject> nodes)
        {
            CameraNodes = nodes;

            for (int i = 0; i < CameraButtons.Count; i++)
            {
                // Copying i gives each lambda its own index instead of sharing the loop variable.
                var camera_index = i;
                CameraButtons[i].onClick.AddListener(()=>{ActivateCamera(camera_index);});
            }

            return gameObject;
        }

        private void ActivateCamera(int index)
        {
            for (int i = 0; i < CameraNodes.Count; i++)
            {
                CameraNodes[i].SetActive(i == index);
            }
        }
    }
}
