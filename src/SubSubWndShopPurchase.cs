/*
 * Fills one recharge cell from a RefRecharge record, switching the bonus amount and description
 * text when MgrShop reports the entry as a first charge.
 */
using UnityEngine;

using IO.Operations;

/// <summary>
/// 充值界面里的充值内容项窗口
/// </summary>
public class SubSubWndShopPurchase : BaseSubWndItem<WndShopItemSubPurchaseMono>
{
	/// <summary>
	/// 界面初始化
	/// 依据顺序填充一个窗格
	/// </summary>
	/// <param name="_baseWnd"></param>
	public override void Init(GameObject _baseWnd)
	{
		base.Init(_baseWnd);
	}

	/// <summary>
	/// 显示
	/// </summary>
	public override void Show()
	{
		base.Show();
	}

	/// <summary>
	/// 设置数据
	/// </summary>
	/// <param name="refReCharge"></param>
	public void SetData(RefRecharge refReCharge)
	{
		bool isFirstCharge = BaseMgrSingleton<MgrShop>.Instance.isFirstCharge(refReCharge.RechargeId);
		CommonFunction.SetText(mono.Txt_Name, refReCharge.RechargeName);
		CommonFunction.SetText(mono.Txt_Price, refReCharge.RechargeRmb.ToString());

		int extraCrystal = isFirstCharge ? refReCharge.RechargeFirstExtraCrystal : refReCharge.RechargeExtraCrystal;
		string des = isFirstCharge ? refReCharge.RechargeFirstDes : refReCharge.RechargeDes;

		// The chosen description is a format string whose {0} is replaced by the bonus: a text of
		// "bonus {0}" with 60 extra crystals shows "bonus 60".
		CommonFunction.SetText(mono.Txt_Des, string.Format(des, extraCrystal));
	}

	/// <summary>
	/// 隐藏
	/// </summary>
	public override void Hide()
	{
		base.Hide();
	}
}
