// Part of the engine stand-in's own class (not Unity): each fixed step runs the plain physics of Physics.cs.
namespace UnityEngine
{
    public static partial class EngineHost
    {
        static partial void PhysicsStep()
        {
            Physics.Step(Time.deltaTime);
        }
    }
}
