/*
 * Resets and shows a set of coin Transforms for a reward effect. Start records each coin's
 * localPosition. ShowRewardAnimation activates every coin at its recorded spot, and
 * ResetCoinsPosition puts them back and hides them. Both therefore need Start to have run first.
 */
using UnityEngine;

public class RewardAnimationManager : MonoBehaviour
{
    public Transform rewardCoinPosition;
    public Transform[] coins;
    /// <summary>
    /// Parallel to coins and filled in Start.
    /// </summary>
    private Vector3[] coinsPositions;
    private bool canMove=false;
    public float MoveSpeed = 10;
    // Start is called before the first frame update
    void Start()
    {
        coinsPositions = new Vector3[coins.Length];
        for (int i = 0; i < coins.Length; i++)
        {
            coinsPositions[i] = coins[i].localPosition;
        }
    }
    // Update is called once per frame
    void Update()
    {
    }
    /// <summary>
    /// 显示奖励动画
    /// </summary>
    public void ShowRewardAnimation()
    {
        for (int i = 0; i < coins.Length; i++)
        {
            coins[i].gameObject.SetActive(true);
            coins[i].localPosition = coinsPositions[i];
        }      
    }
    /// <summary>
    /// 重置坐标
    /// </summary>
    public void ResetCoinsPosition()
    {
        for (int i = 0; i < coins.Length; i++)
        {
            coins[i].localPosition = coinsPositions[i];
            coins[i].gameObject.SetActive(false);
        }
    }
}
