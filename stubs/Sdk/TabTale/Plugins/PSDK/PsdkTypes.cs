// Stand-in for the PSDK (TabTale.Plugins.PSDK): the enums and result types its services and events pass.
namespace TabTale.Plugins.PSDK
{
    public enum AppLifeCycleResumeState
    {
        ALCRS_NEW_SESSION,
        ALCRS_RESTART_APP
    }

    public enum BillerErrors
    {
        NO_ERROR
    }

    public enum PurchaseIAPResultCode
    {
        Success,
        Failed
    }

    public class InAppItem
    {
        public string id;
    }

    public class PurchaseIAPResult
    {
        public PurchaseIAPResultCode result;
        public InAppItem purchasedItem;
    }
}
