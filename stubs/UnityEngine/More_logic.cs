// Stand-in for UnityEngine's Collision2D.gameObject, read by the game's Contact (no physics runs here, so no collision is ever reported).
namespace UnityEngine
{
    public partial class Collision2D
    {
        public GameObject gameObject { get; internal set; }
    }
}
