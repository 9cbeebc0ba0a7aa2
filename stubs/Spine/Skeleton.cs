// Stand-in for the Spine runtime's skeleton model (no skeleton data: bones are made on demand by name at placeholder positions, slots are empty).
using System.Collections;
using System.Collections.Generic;

namespace Spine
{
    public class Skeleton
    {
        private readonly Dictionary<string, Bone> _bones = new Dictionary<string, Bone>();

        public ExposedList<Slot> DrawOrder { get; } = new ExposedList<Slot>();

        /// <summary>Without skeleton data every name is a bone, made the first time it is asked for; in place of art, a name ending in 1 sits at (-100, 0), in 2 at (100, 200), any other at (0, 100), so box1/box2, size1/size2 and touch1/touch2 span a 200 x 200 box standing on the root.</summary>
        public Bone FindBone(string boneName)
        {
            Bone bone;
            if (!_bones.TryGetValue(boneName, out bone))
            {
                bone = new Bone(boneName);
                bone.WorldX = boneName.EndsWith("1") ? -100 : boneName.EndsWith("2") ? 100 : 0;
                bone.WorldY = boneName.EndsWith("1") ? 0 : boneName.EndsWith("2") ? 200 : 100;
                _bones[boneName] = bone;
            }
            return bone;
        }
    }

    public class Bone
    {
        public Bone(string name)
        {
            Name = name;
        }

        public string Name { get; }
        public float WorldX { get; set; }
        public float WorldY { get; set; }
    }

    public class Slot
    {
        public Attachment Attachment { get; set; }
        public Bone Bone { get; set; }
    }

    public class Attachment
    {
        public Attachment(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }

    public class RegionAttachment : Attachment
    {
        public RegionAttachment(string name) : base(name)
        {
        }

        /// <summary>No region size without skeleton data: the four corners all sit on the bone.</summary>
        public void ComputeWorldVertices(Bone bone, float[] worldVertices, int offset, int stride)
        {
            for (int i = 0; i < 4; i++)
            {
                worldVertices[offset + i * stride] = bone.WorldX;
                worldVertices[offset + i * stride + 1] = bone.WorldY;
            }
        }
    }

    public class ExposedList<T> : IEnumerable<T>
    {
        private readonly List<T> _items = new List<T>();

        public IEnumerator<T> GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
