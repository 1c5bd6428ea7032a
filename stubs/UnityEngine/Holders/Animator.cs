// Stand-in for the Unity engine: Animator (keeps the state last asked for; nothing animates).
namespace UnityEngine
{
    public class Animator : Behaviour
    {
        // The state name given to the last Play call (a stand-in member for tests and the example).
        public string LastPlayed { get; private set; }

        public void Play(string stateName)
        {
            LastPlayed = stateName;
        }
    }
}
