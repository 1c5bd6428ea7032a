/*
 * Runs a reward wheel: the spin button asks CalralorSDKManager to play a reward video with
 * WatchVideoSuccess as its callback, which picks a sector by weighted roll and sets a target
 * angle. Update turns Circle there over four seconds, then the resting angle chooses the coin
 * prize, the coins go to GameCurrencyManager and the label counts up from the old balance.
 * startAngle and both coin amounts carry over between spins.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class LuckyWheelManager : MonoBehaviour
{
    bool isStarted = false;       //是否开始转盘
    public float[] sectorsAngles; //0 300 240 180 120 60 对应的随机角度值
    public int[] coinAmounts; //奖励金币量
    public int [] RateControls; //概率控制
    float finalAngle;
    /// <summary>
    /// Angle the wheel rests at between spins; each spin eases from here, and afterwards it holds
    /// finalAngle % 360, which also selects the prize.
    /// </summary>
    float startAngle = 0;
    float currentLerpRotationTime;

    public GameObject Circle;   //转盘背景
    public TextMeshProUGUI coinsDelyaText; //奖励金币量
    public TextMeshProUGUI CurrentCoinsText;  //当前金币量
    private int CurrentCoinsAmount;
    private int PreviousCoinsAmount;

    public GameObject wheelPanel; //转盘面板

    int angleIndex;
    private Button watchVideoBtn;

    public Sprite hongbaoIcon;
    public Sprite coinIcon;
    public Image hongbao_coin;
    public TextMeshProUGUI hongbao_cion_text;
    public RewardAnimationManager mRewardAnimationManager;

    void Start()
    {
        watchVideoBtn = transform.Find("Panel/Turn_Wheel_Btn").GetComponent<Button>();
        watchVideoBtn.onClick.AddListener(TurnWheel);
        RefreshView();
    }

    public void WatchVideoSuccess()
    {  
        Debug.Log("转盘成功");
        currentLerpRotationTime = 0f;
        int numberOfRotations = 5; //固定的
        int roll = UnityEngine.Random.Range(0,100);
        Debug.Log("概率:"+roll);
        // Range(0,100) on ints gives 0 to 99, and RateControls act as ascending cumulative bounds,
        // e.g. {30,60,80,90,99} with roll 65 gives index 2. A roll of 0, one equal to a bound, or
        // one above RateControls[4] matches no branch and lands on index 0.
        if(roll > 0 && roll < RateControls[0])
        {
            Debug.Log("index:"+0);
            angleIndex = 0;
     
        }else if(RateControls[0] < roll && roll < RateControls[1])
        {
            Debug.Log("index:"+1);
            angleIndex = 1;
        }else if(roll > RateControls[1] && roll < RateControls[2])
        {
            Debug.Log("index:"+2);
            angleIndex = 2;
        }else if(roll > RateControls[2] && roll < RateControls[3])
        {
            Debug.Log("index:"+3);
            angleIndex = 3;
        }else if(roll > RateControls[3] && roll < RateControls[4])
        {
             angleIndex = 4;
        }else
        {
            angleIndex = 0;
        }
 
        float addAngle = sectorsAngles[angleIndex];
        Debug.Log("随机角度:"+addAngle);
        // Negative, so the wheel turns five full turns plus the sector offset; e.g. offset 300
        // gives -2100, and -2100 % 360 is -300 in C#, which GiveRewardByAngle maps to
        // coinAmounts[1].
        finalAngle = -(numberOfRotations * 360 + addAngle);
        isStarted = true;
        PreviousCoinsAmount = CurrentCoinsAmount;
    }

    public void TurnWheel()
    {
        Debug.Log("转盘点击");
        CalralorSDKManager.instance.WatchRewardVideo(WatchVideoSuccess, null, 3);
    }

    void GiveRewardByAngle() //转盘结束，发奖
    {
        // Keys on the resting angle left by Update; -120, -60 and any unlisted value add no coins,
        // but the reward animation below still plays.
        switch ((int)startAngle)
        {
            case -300:
                CoinsAdd(coinAmounts[1]);
                break;
            case -240:
                CoinsAdd(coinAmounts[2]);
                break;
            case -180:
                CoinsAdd(coinAmounts[3]);
                break;
            case -120:
                break;
            case -60:
                break;
            case 0:
                CoinsAdd(coinAmounts[0]);
                break;
        }

        mRewardAnimationManager.ResetCoinsPosition();
        mRewardAnimationManager.ShowRewardAnimation();
       
    }

    public void ShowHongbaoRecive()
    {
    }

    void CoinsAdd(int amount)
    {

        int TempCurrentCoinsAmount = CoinRush.Components.GameComponents.GameCurrencyManager.Instance.CurrentAmount;
        Debug.Log("有金币:" + TempCurrentCoinsAmount+",amount:"+amount);
        CoinRush.Components.GameComponents.GameCurrencyManager.Instance.Add(amount);
        // The new total is computed from the balance read before Add, and UpdateCoinsAmount soon
        // overwrites this label with a count-up from PreviousCoinsAmount.
        TempCurrentCoinsAmount = TempCurrentCoinsAmount + amount;
        CurrentCoinsAmount = TempCurrentCoinsAmount;
        CurrentCoinsText.text = CurrentCoinsAmount.ToString() ;
        StartCoroutine(UpdateCoinsAmount());
    }

    IEnumerator UpdateCoinsAmount()
    {
        float t = 0;
        while(t < 0.5f)
        {
            // Lerp clamps t/0.5 to 1, so the label rises from the old to the new balance over half
            // a second; the exact total is written after the loop.
            CurrentCoinsText.text = Mathf.Floor(Mathf.Lerp(PreviousCoinsAmount,CurrentCoinsAmount,t/0.5f)).ToString();
            t += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }

        PreviousCoinsAmount = CurrentCoinsAmount;
        CurrentCoinsText.text = CurrentCoinsAmount.ToString();
    }

    // Update is called once per frame
    void Update()
    {   
        if (!isStarted)
            return;
        float duration = 4f;
        currentLerpRotationTime += Time.deltaTime;   //传入当前时间
        // Ends the spin after four seconds; startAngle changes before the Lerp below, but at t = 1
        // Lerp returns finalAngle, so the wheel still lands exactly there.
        if(currentLerpRotationTime > duration  || Circle.transform.eulerAngles.z == finalAngle)
        {
            currentLerpRotationTime = duration;
            isStarted = false;
            startAngle = finalAngle % 360;
            GiveRewardByAngle();
            StartCoroutine(HideCoinsDelay());
        }

        float t = currentLerpRotationTime / duration;    //算出0-1间的时间比值
        // Smootherstep, 6t^5 - 15t^4 + 10t^3, so the wheel starts and stops with zero speed.
        t = t * t * t * (t * (6f * t - 15f) + 10f);
        float angle = Mathf.Lerp(startAngle, finalAngle, t);   ////根据时间比值，change从start到end
        Circle.transform.eulerAngles = new Vector3(0, 0, angle);
    }

    IEnumerator HideCoinsDelay()
    {
        yield return new WaitForSeconds(0.5f);
        coinsDelyaText.gameObject.SetActive(false);
    }

    void RefreshView()
    {
        int TempCurrentCoinsAmount = CoinRush.Components.GameComponents.GameCurrencyManager.Instance.CurrentAmount;
        Debug.Log("有金币:" + TempCurrentCoinsAmount);
        CurrentCoinsAmount = TempCurrentCoinsAmount;
        // Both amounts match the real balance, so the first count-up starts from it.
        PreviousCoinsAmount = CurrentCoinsAmount;
        CurrentCoinsText.text = CurrentCoinsAmount.ToString() ;

    }
}
