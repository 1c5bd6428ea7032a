/*
 * Contract for components needing an explicit Initialize call, plus ad view states.
 */
namespace CoinRush.Components {
    public interface IInitializable {
        void Initialize();
    }

    public enum AdState {
        Loading,
        PendingView,
        Shown,
    }
}
