// A stand-in of the Unity engine's AudioMixerGroup, keeping state only: an output a source can be routed to, told apart by its name.
namespace UnityEngine.Audio
{
    public class AudioMixerGroup : Object
    {
    }
}
