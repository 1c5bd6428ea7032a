/*
 * Holds the scene references for the level's final segment. These are the end, landing and
 * tunnel-camera-start transforms, the wall, the final jump and the player triggers that the finish
 * and camera managers read or subscribe to.
 */
using HyperCasual.Extensions;
using UnityEngine;

namespace CoinRush.Components
{
  public class LevelEndSegment : MonoBehaviour
  {
    public Transform End;
    public Transform LandingTarget;
    public Transform EndTunnelEntryCamStart;
    public GameObject Wall;
    public FinalJump FinalJump;
    public PlayerTrigger CameraEnterTrigger;
    public PlayerTrigger CameraTunnelTrigger;
    public PlayerTrigger SpeedRestoreTrigger;
    public PlayerTrigger RegisterTrigger;

    public EndTunnelTrigger EndTunnel;
  }
}
