// Stand-in for Scheduler (from the GameBoost Unity library, no source here): the scripts only declare a field of it.
namespace GameBoostUnity
{
    public class Scheduler
    {
    }
}
