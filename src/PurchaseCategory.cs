/// <summary>
/// Cart categories; ShoppingCartGUI indexes categoryIcons by this order, Paint at 0 through Tires
/// at 4.
/// </summary>
public enum PurchaseCategory
{
	Paint,
	Parts,
	Powertrain,
	Suspension,
	Tires
}
