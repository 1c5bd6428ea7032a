// Stand-in for the Unity engine: Animator (nothing animates).
namespace UnityEngine
{
    public class Animator : Behaviour
    {
        public void Play(string stateName)
        {
        }
    }
}
