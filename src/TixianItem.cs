/*
 * A cash-out option button. On click it stores its own TixianItemType in the RMBMoneyManager on
 * the hierarchy root, then passes that type's integer value to ItemClick as the item index.
 */
using UnityEngine;
using UnityEngine.UI;

public class TixianItem : MonoBehaviour
{
    public TixianItemType mTianxianItemType;
    private Button mBtn;
    private RMBMoneyManager mRMBMoneyManager;
    // Start is called before the first frame update
    void Start()
    {
        mBtn = GetComponent<Button>();
        mBtn.onClick.AddListener(OnItemClick);
        mRMBMoneyManager =transform.root.GetComponent<RMBMoneyManager>();
    }

    public void OnItemClick()
    {
        mRMBMoneyManager.mTixianItemType = mTianxianItemType;
        mRMBMoneyManager.ItemClick((int)mTianxianItemType);
    }

}
