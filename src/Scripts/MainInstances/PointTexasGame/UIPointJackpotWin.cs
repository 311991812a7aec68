using UnityEngine;

namespace PointGame
{
	/// <summary>
	/// 桌上的奖池中奖特效
	/// </summary>
	public class UIPointJackpotWin : MonoBehaviour
	{
	}
}
