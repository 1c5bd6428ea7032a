using System;
using UnityEngine;

/// <summary>
/// Game state of the GM prototype flow: EndGame logs the game over; GM resets the coin and the
/// segments on ResetEvent.
/// </summary>
public class GameStateManager : MonoBehaviour
{
    public static GameStateManager gameStateManager;

    public static event Action ResetEvent = delegate { };

    private void Awake()
    {
        gameStateManager = this;
    }

    public void EndGame()
    {
        Debug.Log("GameStateManager::Game Over");
    }
}
