/*
 * Input-field filter that replaces the typed text with the product's validated purchase quantity,
 * treating a failed parse as 0. With no Model set it passes the text through unchanged and returns
 * false.
 */
using AdvancedInputFieldPlugin;

public class ProductQuantityFilter : PostProcessingFilter
{
	internal IO.Swagger.Model.WooProduct Model;

	public override bool ProcessText(string Text, out string FilteredText)
	{
		if (Model == null)
		{
			FilteredText = Text;
			return false;
		}

		int intendedQuantity;
		int.TryParse(Text, out intendedQuantity);
		intendedQuantity = Model.ValidatePurchaseQuantity(intendedQuantity);
		FilteredText = intendedQuantity.ToString();
		return true;
	}
}
