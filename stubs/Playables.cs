// Stand-in for Unity's Playables: a timeline director that keeps its time and how it is updated.
namespace UnityEngine.Playables
{
    public enum DirectorUpdateMode { DSPClock, GameTime, UnscaledGameTime, Manual }

    public class PlayableDirector : Behaviour
    {
        public double time;
        public DirectorUpdateMode timeUpdateMode = DirectorUpdateMode.GameTime;
        public double evaluatedTime;
        public void Evaluate() => evaluatedTime = time;
    }
}
