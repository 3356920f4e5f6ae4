// Stand-in for the Unity engine: PlayableDirector, a timeline's player; no timeline asset runs here, so Play and Stop change nothing.
namespace UnityEngine.Playables
{
    public class PlayableDirector : Behaviour
    {
        public void Play()
        {
        }

        public void Stop()
        {
        }
    }
}
