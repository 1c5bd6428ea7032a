/*
 * Analytics target bit flags that combine with OR; the internal set combines the first two flags.
 */
namespace TabTale.Plugins.PSDK
{
    public class AnalyticsTargets
    {
        public const long ANALYTICS_TARGET_FLURRY = 1;
        public const long ANALYTICS_TARGET_TT_ANALYTICS = 2;
        public const long ANALYTICS_TARGET_DELTA_DNA = 4;

        public const long ANALYTICS_PSDK_INTERNAL_TARGETS =(ANALYTICS_TARGET_FLURRY| ANALYTICS_TARGET_TT_ANALYTICS);
    }
}
