using System;
using System.Collections.Generic;
using CoinRush.Components;
using CoinRush.Components.GameComponents;
using CoinRush.Enums;
using UnityEngine;

/// <summary>
/// Keeps the coins collected this run trailing the player as a chain of CoinTail links: the first
/// link follows the coin, each later one the link before it. A revive keeps the chain; any other
/// run start clears it. Each coin collected is banked at once.
/// </summary>
public class PlayerTailManager : MonoBehaviour
{
    public static event Action<bool, PlayerTailManager> AnnounceTailEnabled = delegate { };

    public CoinTail tailPrefab;

    private readonly List<CoinTail> tail = new List<CoinTail>();

    private void OnEnable()
    {
        AnnounceTailEnabled(true, this);
    }

    private void OnDisable()
    {
        AnnounceTailEnabled(false, this);
    }

    private void Start()
    {
        Coin.Instance.CoinCollected += HandleCoinCollected;
        RunManager.Instance.RunInitializing += HandleRunInitializing;
    }

    public int GetCurrentTailCount()
    {
        return tail.Count;
    }

    private void HandleRunInitializing(object sender, EventArgs args)
    {
        // Announced again every run, since listeners that subscribe in their Start may have
        // missed OnEnable.
        AnnounceTailEnabled(isActiveAndEnabled, this);

        if (RunManager.Instance.StartType == RunStartType.Revive)
            return;

        foreach (var link in tail)
            Destroy(link.gameObject);
        tail.Clear();
    }

    private void HandleCoinCollected(CollectableCoin collected)
    {
        if (!isActiveAndEnabled)
            return;

        Transform leader = tail.Count == 0 ? Coin.Instance.transform : tail[tail.Count - 1].transform;
        CoinTail link = Instantiate(tailPrefab, transform);
        link.Initialize();
        // Ghost links carry no physics, so the chain cannot trip over the track.
        link.SetGhost(true, 1f);
        link.StartFollowing(Coin.Instance, leader);
        tail.Add(link);
        GameCurrencyManager.Instance.Add(1);
        AchievementsManager.ReportCoinCollected();
    }
}
