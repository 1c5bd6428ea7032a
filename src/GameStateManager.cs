using System;
using UnityEngine;

/// <summary>
/// Game state of the GM prototype flow: EndGame marks the game over, ResetGame starts it again
/// and raises ResetEvent, on which GM resets the coin and the segments.
/// </summary>
public class GameStateManager : MonoBehaviour
{
    public static GameStateManager gameStateManager;

    public static event Action ResetEvent = delegate { };

    public GameState State { get; private set; } = GameState.mainMenu;

    private void Awake()
    {
        gameStateManager = this;
    }

    public void EndGame()
    {
        Debug.Log("GameStateManager::Game Over");
        State = GameState.gameOver;
    }

    public void ResetGame()
    {
        State = GameState.mainMenu;
        ResetEvent();
    }
}
