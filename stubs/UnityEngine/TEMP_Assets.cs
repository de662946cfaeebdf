// TEMPORARY until helper ui's asset types merge: Sprite and Texture.
namespace UnityEngine
{
    public class Texture : Object
    {
        public virtual int width { get; protected set; }
        public virtual int height { get; protected set; }
    }

    public class Sprite : Object
    {
    }
}
