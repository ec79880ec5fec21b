using UnityEngine;
using Soomla.Store;
using System.Collections.Generic;

/// <summary>
/// This is our store's static data: a single lifetime level pack bought through the market,
/// kept in one "General" category. It is accessed by the SOOMLA SDK through the
/// <code>GetCurrencies</code>, <code>GetGoods</code>, <code>GetCurrencyPacks</code> and `GetCategories` getter methods.
/// </summary>
public class LevelBuy_StoreAsset : IStoreAssets {

	public int GetVersion() {
		return 5;
	}

	/** Virtual Items **/

	public static VirtualGood LEVEL_PACK_1 = new LifetimeVG(
	               "10 More Levels", 
	               "Throw cubes, use rails, use two arms at once, and much more. Also includes the final level, where you can set all the cubes free!", 
	               PurchaseGameManager.levelPack1Id, 
	               new PurchaseWithMarket(PurchaseGameManager.levelPack1ProductId, 2.99));

	/// <summary>
	/// see parent.
	/// </summary>
	public VirtualCurrency[] GetCurrencies() {
		return new VirtualCurrency[]{};
	}

	/// <summary>
	/// see parent.
	/// </summary>
	public VirtualGood[] GetGoods() {
		return new VirtualGood[] {LEVEL_PACK_1
		};
	}
	
	/// <summary>
	/// see parent.
	/// </summary>
	public VirtualCurrencyPack[] GetCurrencyPacks() {
		return new VirtualCurrencyPack[]{};
	}

	/** Virtual Categories **/
	// The SOOMLA SDK supports organzing virtual goods into different categories. The way this is done is through
	// the `PurchasableVirtualItem`'s `category` member.
	public static VirtualCategory GENERAL_CATEGORY = new VirtualCategory(
		"General", new List<string>{}
		);


	/// <summary>
	/// see parent.
	/// </summary>
	public VirtualCategory[] GetCategories() {
		return new VirtualCategory[]{GENERAL_CATEGORY};
	}
}
