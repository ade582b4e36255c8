// Stands in for the au Market billing plug-in's receipt of a purchase.
public class NpAuMarketReceiptData
{
	public string ItemId { get; set; }
	public string Receipt { get; set; }
	public string Signature { get; set; }
}
