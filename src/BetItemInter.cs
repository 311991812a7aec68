/// <summary>
/// 快速投注（Game16QuickBet）里的一行：50-50、Dasar、Tengah-Tepi、Silang-Homo、Kembang-Kempis
/// </summary>
public interface BetItemInter
{
	//设置行号
	void SetCurId(int id);

	//选中的投注类型，0 为未选
	int GetBetType();

	//选中类型的赔率
	float GetLostOdds();

	//取消选中
	void ClearSel();
}
