/// <summary>One item of the shop config, read by JsonFx.</summary>
public class ShopItemConfig
{
	public string Name;
	public int price;
	public int alias;
	public ShopItemType type;
	public bool hide;
	public int amount;
}

public enum ShopItemType
{
	Gold,
	UnlockAllPack,
	SkipLevel
}
