/*
 * Shows one shipping line's name and its total as currency, and refreshes both texts as soon as
 * Item is set.
 */
using Pelnoria;
using Pelnoria.ComponentModel;
using Pelnoria.MagicAutoLinker;
using Pelnoria.WindowsAndWidgets.Forms;
using IO.Swagger.Model;
using System;
using System.Collections.Generic;
using TextMeshProUGUI = TMPro.TextMeshProUGUI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object = UnityEngine.Object;

internal class ShippingItem : Control
{
	[AutoLink, SerializeField, HideInInspector] internal TextMeshProUGUI ShippingNameText;
	[AutoLink, SerializeField, HideInInspector] internal TextMeshProUGUI PriceText;
	private WooShippingItem _Item;

	protected ShippingItem(WidgetDriver Driver) : base(Driver)
	{
	}

	public WooShippingItem Item
	{
		get
		{
			return _Item;
		}
		set
		{
			// The value must be non-null, because PopulateFields reads Item.Name right away.
			_Item = value;
			PopulateFields();
		}
	}

	private void PopulateFields()
	{
		ShippingNameText.text = Item.Name;
		// The "C" format below uses the current culture's currency settings, so CurrencyFixer runs
		// first.
		CurrencyFixer.FixCurrencyFormat();
		// A null Total is formatted as zero in currency form.
		PriceText.text = Item.Total.GetValueOrDefault().ToString("C");
	}
}
