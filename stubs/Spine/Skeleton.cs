// Stand-in for the Spine runtime's skeleton model (no skeleton data: bones are made on demand by name, slots are empty).
using System.Collections;
using System.Collections.Generic;

namespace Spine
{
    public class Skeleton
    {
        private readonly Dictionary<string, Bone> _bones = new Dictionary<string, Bone>();

        public ExposedList<Slot> DrawOrder { get; } = new ExposedList<Slot>();

        /// <summary>Without skeleton data every name is a bone; it is made at the origin the first time it is asked for.</summary>
        public Bone FindBone(string boneName)
        {
            Bone bone;
            if (!_bones.TryGetValue(boneName, out bone))
            {
                bone = new Bone(boneName);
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
