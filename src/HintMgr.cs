using UnityEngine.Events;
using RalbeVex.Public;

/// <summary>
/// Buys hint products through the store.
/// </summary>
public static class HintMgr {
	/// <summary>
	/// Raised with the store's answer (0 success, 1 failed, 2 cancelled) and the purchase's id.
	/// </summary>
	public static UnityEvent<int, int> onBuyResult = new UnityEvent<int, int>();

	private static int s_BuyId;

	/// <summary>
	/// The product of the last failed purchase.
	/// </summary>
	public static string BuyFailedGoodsId { get; private set; }

	public static void BuyHint(string goodsId) {
		int buyId = ++s_BuyId;
		AY_IAPMgr.Buy(goodsId, feedback => {
			if (feedback == 1) {
				BuyFailedGoodsId = goodsId;
			}
			onBuyResult.Invoke(feedback, buyId);
		});
	}

	public static void TryBuyAgain(string goodsId) {
		BuyHint(goodsId);
	}
}
