/*
 * Results expose a Status, and callbacks accept results constrained to Result.
 */
namespace Com.Google.Android.Gms.Common.Api
{
    public interface Result
    {
        Status getStatus();
    }

    public interface ResultCallback<R>
        where R : Result
    {
        void onResult(R result);
    }
}
