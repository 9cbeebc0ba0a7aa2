// Stand-in for the maker's avatar texture cache entry (GameCache): keeps the texture saved into it in memory.
using UnityEngine;

namespace GameCache
{
    public class AvatarTextureCacheObject
    {
        public Texture2D Texture { get; private set; }

        public void SaveTexture(Texture2D texture)
        {
            Texture = texture;
        }
    }
}
