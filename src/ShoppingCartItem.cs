/*
 * One cart row. It shows an entry's name, size, brand, thumbnail, quantity and unit price. It
 * writes quantity edits and deletions back to the cart, then raises a static event so the cart
 * view refreshes its total. Fields are filled only after Start: an entry assigned before Start is
 * shown when Start runs, and one assigned later is shown at once.
 */
using IO.Swagger.Model;
using UnityEngine;
using Button = UnityEngine.UI.Button;
using UnityEngine.UI;
using TMPro;

public class ShoppingCartItem : MonoBehaviour
{
	public delegate void ShoppingCartItemChanged();
	/// <summary>
	/// Static and shared by every row. The cart view subscribes to it to refresh the total and the
	/// checkout button.
	/// </summary>
	public static ShoppingCartItemChanged OnShoppingCartItemChanged;
	
	public RawImage Thumbnail;
	public TextMeshProUGUI ProductNameText;
	public TextMeshProUGUI PriceText;
	public TextMeshProUGUI SizeText;
	public TextMeshProUGUI BrandText;
	public RectTransform NonMenuItems;
	public GameObject PopupMenu;
	public TMP_InputField EditQuantityInputField;
	
	private bool IsIntialized;
	private FakeShoppingCartEntry _ShoppingCartEntry;
	
	private void Start()
	{
		IsIntialized = true;
		this.PopupMenu.SetActive(false);
		PopulateFields();
		// The listener is added after the first fill, so setting the quantity text there does not
		// trigger this handler.
		EditQuantityInputField.onValueChanged.AddListener(EditQuantityInputField_OnValueChanged);
	}

	public FakeShoppingCartEntry ShoppingCartEntry
	{
		get { return _ShoppingCartEntry; }
		set
		{
			_ShoppingCartEntry = value;
			PopulateFields();
		}
	}

	public void MenuButton_Click()
	{
		PopupMenu.SetActive(true);
		// Shifts the row's other content 186 units left to make room for the menu. The dismiss
		// handler sets both offsets back to zero.
		NonMenuItems.offsetMin = new Vector2(-186, 0);
		NonMenuItems.offsetMax = new Vector2(-186, 0);
	}

	public void EditCartItemButton_Click()
	{

	}

	public void DeleteCartItemButton_Click()
	{
		Singleton<DataLayer>.Instance.Cart.RemoveEntry(ShoppingCartEntry);
		// Destroy takes effect at the end of the frame, so the event below still runs from this
		// object.
		Destroy(gameObject);
		OnShoppingCartItemChanged?.Invoke();
	}
	
	public void DismissPopupMenuButton_Click()
	{
		PopupMenu.SetActive(false);
		NonMenuItems.offsetMin = Vector2.zero;
		NonMenuItems.offsetMax = Vector2.zero;
	}
	
	private void PopulateFields()
	{
		if (IsIntialized && ShoppingCartEntry != null)
		{
			EditQuantityInputField.text = ShoppingCartEntry.Amount.GetValueOrDefault().ToString();
			ShoppingCartEntry.Product.Product.LoadThumbnail(Texture =>
			{
				this.Thumbnail.texture = Texture;
			}, false);
			ProductNameText.text = ShoppingCartEntry.Product.FriendlyName;
			SizeText.text = ShoppingCartEntry.Product.Product.Size.FriendlyString;
			UpdatePriceText();
			BrandText.text = ShoppingCartEntry.Product.Product.GetBrandFriendlyName();
		}
	}

	private void EditQuantityInputField_OnValueChanged(string NewQuantityString)
	{
		if (string.IsNullOrEmpty(NewQuantityString))
		{
			return;
		}

		// A failed parse leaves 0, which is passed to ValidatePurchaseQuantity like any other
		// value.
		int.TryParse(NewQuantityString, out var NewQuantity);
		ShoppingCartEntry.Amount = ShoppingCartEntry.Product.ValidatePurchaseQuantity(NewQuantity);
		
		UpdatePriceText();
		OnShoppingCartItemChanged?.Invoke();
	}

	private void UpdatePriceText()
	{
		// For example, an amount of 2 and a unit price of 12.5 give "QTY 2 X " followed by 12.5
		// formatted as currency. A null price leaves only the prefix.
		PriceText.text = "QTY " + ShoppingCartEntry.Amount.GetValueOrDefault() + " X ";
		CurrencyFixer.FixCurrencyFormat();
		PriceText.text += (ShoppingCartEntry.Product.PriceInfo.PricePerUnit)?.ToString("C");
	}
}
