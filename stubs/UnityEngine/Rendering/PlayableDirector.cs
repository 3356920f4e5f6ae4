// Stand-in for the Unity engine: PlayableDirector, a timeline's player (its state and time; no timeline asset runs).
namespace UnityEngine.Playables
{
    public enum PlayState
    {
        Paused = 0,
        Playing = 1
    }

    public class PlayableDirector : Behaviour
    {
        PlayState m_State = PlayState.Paused;
        double m_Time;

        public PlayState state
        {
            get { return m_State; }
        }

        /// <summary>The playhead in seconds; it stays where it is put (there is no timeline to advance).</summary>
        public double time
        {
            get { return m_Time; }
            set { m_Time = value; }
        }

        public void Play()
        {
            m_State = PlayState.Playing;
        }

        /// <summary>Stops and rewinds to the start.</summary>
        public void Stop()
        {
            m_State = PlayState.Paused;
            m_Time = 0;
        }
    }
}
