/*
 * Tells whether a location string is the PSDK session-start location.
 */
namespace HyperCasual.PsdkSupport
{
    public static class PsdkLocationExtensions
    {
        public static bool IsSessionStart(this string location)
        {
            // Compares with the text of sessionStart's ToString, so the match is exact and
            // case-sensitive.
            return location == PSDKWrapper.PSDKLocation.sessionStart.ToString();
        }
    }
}
