// Stand-in for UnityEngine members the FairyGUI replacement needs (render texture for painting mode).
namespace UnityEngine
{
    public partial class RenderTexture
    {
        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
        }
    }
}
