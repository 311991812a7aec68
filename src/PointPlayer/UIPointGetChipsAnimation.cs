using UnityEngine;

namespace PointGame
{
	/// <summary>
	/// 玩家得到筹码的动画
	/// </summary>
	public class UIPointGetChipsAnimation : MonoBehaviour
	{
	}
}
