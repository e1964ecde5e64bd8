/*
 * Holds one price offer: current and normal per-unit price and an offer window, all nullable and
 * read from JSON or a data contract. Two read-only properties build display text from them: a
 * price string with rich-text tags and a countdown to EndDate. ToString omits StartDate and labels
 * EndDate as ExpiresAt.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using System.Runtime.Serialization;
using System.ComponentModel.DataAnnotations;
using UnityEngine;

namespace IO.Swagger.Model {
  [DataContract]
  public class PriceInfo :  ModelObject {

    /// <summary>
    /// Initializes a new instance of the <see cref="PriceInfo" /> class.
    /// </summary>
    public PriceInfo() {
    }

    public string FormattedPriceInfo{
      get {
        // Runs before the "C" formatting below, which takes its currency symbol and layout from
        // the current culture.
        CurrencyFixer.FixCurrencyFormat();
        string formattedString = string.Empty;
        // A discount shows only when both prices are present and the current one is lower, e.g.
        // normal 10 and current 8 under a US-dollar culture give "<s>$10.00</s> <b>$8.00</b>".
        if(PricePerUnit.HasValue && NormalPricePerUnit.HasValue && PricePerUnit.Value < NormalPricePerUnit.Value) {
          formattedString = $"<s>{NormalPricePerUnit.GetValueOrDefault().ToString("C")}</s> ";
          formattedString += $"<b>{PricePerUnit.GetValueOrDefault().ToString("C")}</b>";
        }
        else {
          // When NormalPricePerUnit is null this shows a zero amount, even if PricePerUnit has a
          // value.
          formattedString += $"<b>{NormalPricePerUnit.GetValueOrDefault().ToString("C")}</b>";
        }
        
        return formattedString;
      }
    }

    public string FormattedExpirationText{
      get {
        // A null EndDate becomes DateTime.MinValue, which is always in the past, so the result
        // falls through to "Offer Expired".
        var endDate = EndDate.GetValueOrDefault();
        // The cast drops the fraction, e.g. 1.9 days left gives 1 and "1 day left", while 0.8 days
        // gives 0 and moves on to hours.
        var daysLeft = (int)(endDate - DateTime.Now).TotalDays;
        if(daysLeft > 0)
        {
          var dayText = daysLeft == 1 ? string.Empty : "s";
          return string.Format("{0} day{1} left", daysLeft, dayText);
        }
  
        // E.g. 0.8 days is 19.2 hours, which truncates to 19 and gives "19 hours left".
        var hoursLeft = (int)(endDate - DateTime.Now).TotalHours;
        if(hoursLeft > 0)
        {
          var hourText = hoursLeft == 1 ? string.Empty : "s";
          return string.Format("{0} hour{1} left", hoursLeft, hourText);
        }
  
        var minutesLeft = (int)(endDate - DateTime.Now).TotalMinutes;
        if(minutesLeft > 0)
        {
          var minuteText = minutesLeft == 1 ? string.Empty : "s";
          return string.Format("{0} minute{1} left", minutesLeft, minuteText);
        }
  
        // Reached when less than one whole minute remains or the end date has passed.
        return "Offer Expired";
      }
    }

    /// <summary>
    /// Get or Set PricePerUnit
    /// </summary>
    [DataMember(Name="pricePerUnit", EmitDefaultValue=false)]
    [JsonProperty(PropertyName = "pricePerUnit")]
    public float? PricePerUnit { get; set; }

    /// <summary>
    /// Get or Set StartDate
    /// </summary>
    [DataMember(Name="startDate", EmitDefaultValue=false)]
    [JsonProperty(PropertyName = "startDate")]
    public DateTime? StartDate { get; set; }

    /// <summary>
    /// Get or Set EndDate
    /// </summary>
    [DataMember(Name="endDate", EmitDefaultValue=false)]
    [JsonProperty(PropertyName = "endDate")]
    public DateTime? EndDate { get; set; }

    /// <summary>
    /// Get or Set NormalPricePerUnit
    /// </summary>
    [DataMember(Name="normalPricePerUnit", EmitDefaultValue=false)]
    [JsonProperty(PropertyName = "normalPricePerUnit")]
    public float? NormalPricePerUnit { get; set; }

    /// <summary>
    /// Get the string presentation of the object
    /// </summary>
    /// <returns>String presentation of the object</returns>
		public override string ToString() {
      var sb = new StringBuilder();
      sb.Append("class PriceInfo {\n");
      sb.Append("  PricePerUnit: ").Append(PricePerUnit).Append("\n");
      sb.Append("  ExpiresAt: ").Append(EndDate).Append("\n");
      sb.Append("  NormalPricePerUnit: ").Append(NormalPricePerUnit).Append("\n");
      sb.Append("}\n");
      return sb.ToString();
    }

    /// <summary>
    /// Get the JSON string presentation of the object
    /// </summary>
    /// <returns>JSON string presentation of the object</returns>
		public override string ToJson() {
			return JsonConvert.SerializeObject(this, Formatting.Indented);
    }

  }
}
