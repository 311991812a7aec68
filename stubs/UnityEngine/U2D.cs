// Stand-in for Unity's UnityEngine.U2D.SpriteAtlas: no art is packed headless. GetSprite gives a blank sprite named
// as asked; a blank atlas counts no packed sprites, one loaded from a file "<path>.spriteatlas" ({"spriteCount":N}) N.
namespace UnityEngine.U2D
{
    public partial class SpriteAtlas : Object
    {
        internal int count;
        public int spriteCount => count;
        public Sprite GetSprite(string name) => new Sprite { name = name };
    }
}
