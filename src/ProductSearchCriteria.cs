/*
 * Holds a product search's settings and writes each one that is set into a WWWForm as named
 * fields, handing the filter selections to their own form writer first.
 */
using IO.Swagger.Model;
using UnityEngine;

public class ProductSearchCriteria {

    public WPFilterFamily FilterSelections;
    public string SearchTerm;
    public string ZipCode;
    public int DistanceLimit;
    public float PriceLimit;
    public string SortingKey;

    public ProductSearchCriteria() {
    }

    public void AddFormFields(WWWForm form) {

        if (this.FilterSelections != null) {
            this.FilterSelections.AddFormFields(form);
        }

        if (!string.IsNullOrEmpty(this.SearchTerm)) {
            form.AddField("product_or_color_name", this.SearchTerm);
        }

        // The distance limit goes out only with a non-empty zip code; without one, no distance
        // field is added.
        if (!string.IsNullOrEmpty(this.ZipCode)) {
            form.AddField("zip_code", this.ZipCode);
            form.AddField("distance", this.DistanceLimit);
        }

        // Zero or below means no price limit; the value is written with a decimal point, whatever
        // the device's culture.
        if (this.PriceLimit > 0f)
            form.AddField("max_price", this.PriceLimit.ToString(System.Globalization.CultureInfo.InvariantCulture));

        // A null or empty key leaves the order_by field out.
        if (!string.IsNullOrEmpty(this.SortingKey)) {
            form.AddField("order_by", this.SortingKey);
        }
    }
}
