// Stand-in for Unity's UnityEngine.U2D.SpriteAtlas: no art is packed headless. GetSprite gives a blank sprite named
// as asked; a blank atlas counts no packed sprites (spriteCount 0).
namespace UnityEngine.U2D
{
    public partial class SpriteAtlas : Object
    {
        public int spriteCount => 0;
        public Sprite GetSprite(string name) => new Sprite { name = name };
    }
}
