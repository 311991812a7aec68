// Stand-in for Unity UI's Graphic, BUILD-ONLY, DELETE AT MERGE: the empty declaration of the UI type that the
// DOTween stand-in extends (Graphic.DOColor), so that this worktree builds alone; the UnityEngine.UI stand-in declares it.
namespace UnityEngine.UI
{
    public partial class Graphic : MonoBehaviour
    {
        public Color color { get; set; }
    }
}
