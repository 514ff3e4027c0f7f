/// <summary>The Chinese billing SDK that ChinaMarketManager pays through.</summary>
public enum ChinaPayMethod
{
	egame,
	wi360
}
