// TEMPORARY until helper ui's asset types merge: Sprite and Texture.
namespace UnityEngine
{
    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public class Sprite : Object
    {
    }
}
