/// <summary>
/// Coin prices charged through GameCurrencyManager.AttemptPurchase.
/// </summary>
public static class Constants
{
    public const int REVIVE_COST = 100;
    public const int SKIP_COST = 200;
}
