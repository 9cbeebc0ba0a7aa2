// Stand-in for UnityEngine's AudioClip: a handle only, nothing is played.
namespace UnityEngine
{
    public partial class AudioClip : Object
    {
    }
}
