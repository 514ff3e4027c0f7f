using UnityEngine;

/// <summary>
/// A shop item's button: its name and its price, or its amount when it has no price. A tap buys it through the
/// shop screen.
/// </summary>
public class MenuButtonShopItem : MonoBehaviour
{
	public UILabel nameLabel;
	public UILabel priceLabel;

	private ShopItemConfig config;

	public void SetShopItemConfig(ShopItemConfig config)
	{
		this.config = config;
		nameLabel.text = config.Name;
		priceLabel.text = (config.price > 0 ? config.price : config.amount).ToString();
	}

	private void OnClick()
	{
		if (MenuManager.MenuInputEnabled)
		{
			(FindObjectOfType(typeof(ShopScreen)) as ShopScreen).BuyItem(config);
		}
	}
}
