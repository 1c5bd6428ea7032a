// Stand-in for the Unity engine: UnityEngine.SocialPlatforms, the namespace only (the scripts import it but use nothing).
namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
    }
}
