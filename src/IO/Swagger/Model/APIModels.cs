/*
 * Data classes for the service's JSON replies: a shipping line, a user profile, an error reply
 * with a nested status, and filter choices made of key and value-list terms. Each property carries
 * both a DataContract name and a Newtonsoft JsonProperty name, so either serializer maps it to the
 * same camelCase or lowercase key. ToString on each class builds a multi-line dump and nests the
 * dumps of child objects inside it. The two filter classes add Clone methods, so a choice can be
 * copied and edited without touching the original.
 */
using System;
using System.Linq;
using System.Text;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Collections.Generic;

namespace IO.Swagger.Model
{
	/// <summary>
	/// Woo formatted Customer Shipping Item
	/// </summary>
	[DataContract]
	public class WooShippingItem : ServerObject
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="WooShippingItem" /> class.
		/// </summary>
		public WooShippingItem() { }


		/// <summary>
		/// With EmitDefaultValue false, the data contract serializer leaves a null Name out of its
		/// output instead of writing it as null.
		/// </summary>
		[DataMember(Name = "name", EmitDefaultValue = false)]
		[JsonProperty(PropertyName = "name")]
		public string Name { get; set; }

		/// <summary>
		/// Total is nullable, so a reply without a total leaves it null here instead of 0.
		/// </summary>
		[DataMember(Name = "total", EmitDefaultValue = false)]
		[JsonProperty(PropertyName = "total")]
		public float? Total { get; set; }

		/// <summary>
		/// Get the string presentation of the object
		/// </summary>
		/// <returns>String presentation of the object</returns>
		public override string ToString()
		{
			// Id comes from the ServerObject base. A null Total prints as 0 through
			// GetValueOrDefault, so the dump cannot tell a missing total from a zero one.
			var sb = new StringBuilder();
			sb.Append("class WooShippingItem {\n");
			sb.Append("  Id: ").Append(Id).Append("\n");
			sb.Append("  Name: ").Append(Name).Append("\n");
			sb.Append("  Total: ").Append(Total.GetValueOrDefault()).Append("\n");
			sb.Append("}\n");
			return sb.ToString();
		}
		
	}
	/// <summary>
	/// User profile
	/// </summary>
	[DataContract]
	public class WooUserProfile : ServerObject
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="WooUserProfile" /> class.
		/// </summary>
		public WooUserProfile() { }

		/// <summary>
		/// Each profile field maps to the key shown, and a key absent from the reply leaves its
		/// property null.
		/// </summary>
		[DataMember(Name = "username", EmitDefaultValue = false)]
		[JsonProperty(PropertyName = "username")]
		public string UserName { get; set; }

		[DataMember(Name = "email", EmitDefaultValue = false)]
		[JsonProperty(PropertyName = "email")]
		public string Email { get; set; }

		[DataMember(Name = "firstName", EmitDefaultValue = false)]
		[JsonProperty(PropertyName = "firstName")]
		public string FirstName { get; set; }

		[DataMember(Name = "lastName", EmitDefaultValue = false)]
		[JsonProperty(PropertyName = "lastName")]
		public string LastName { get; set; }

		[DataMember(Name = "businessType", EmitDefaultValue = false)]
		[JsonProperty(PropertyName = "businessType")]
		public string BusinessType { get; set; }

		[DataMember(Name = "role", EmitDefaultValue = false)]
		[JsonProperty(PropertyName = "role")]
		public string Role { get; set; }

		/// <summary>
		/// The billing address arrives as a nested JSON object under billingAddress and is read
		/// into a WooAddress.
		/// </summary>
		[DataMember(Name = "billingAddress", EmitDefaultValue = false)]
		[JsonProperty(PropertyName = "billingAddress")]
		public WooAddress BillingAddress { get; set; }



		/// <summary>
		/// Get the string presentation of the object
		/// </summary>
		/// <returns>String presentation of the object</returns>
		public override string ToString()
		{
			// BillingAddress is appended through its own ToString, so its block appears nested
			// inside this one. A null address appends nothing after the label.
			var sb = new StringBuilder();
			sb.Append("class WooUserProfile {\n");
			sb.Append("  UserName: ").Append(UserName).Append("\n");
			sb.Append("  Email: ").Append(Email).Append("\n");
			sb.Append("  FirstName: ").Append(FirstName).Append("\n");
			sb.Append("  LastName: ").Append(LastName).Append("\n");
			sb.Append("  BusinessType: ").Append(BusinessType).Append("\n");
			sb.Append("  Role: ").Append(Role).Append("\n");
			sb.Append("  BillingAddress: ").Append(BillingAddress).Append("\n");
			sb.Append("}\n");
			return sb.ToString();
		}
	}
	/// <summary>
	/// Holds only the numeric status that an error reply carries under its data key.
	/// </summary>
	[DataContract]
	public class WPError : ModelObject
    {
		/// <summary>
		/// IsRequired true makes the data contract serializer treat input without a status key as
		/// an error when reading.
		/// </summary>
		[DataMember(Name = "status", EmitDefaultValue = false, IsRequired = true)]
		[JsonProperty(PropertyName = "status")]
		public int? Status { get; set; }

		/// <summary>
		/// Get the string presentation of the object
		/// </summary>
		/// <returns>String presentation of the object</returns>
		public override string ToString()
        {
            var sb = new StringBuilder();
            sb.Append("class WPError {\n");
            sb.Append("  Status: ").Append(Status).Append("\n");
            sb.Append("}\n");
            return sb.ToString();
        }
    }
    /// <summary>
    /// Matches an error reply shaped as code, message and data.status. The three-argument
    /// constructor builds the same shape locally, so WPErrorResult("x", "y", 403) gives Data.Status
    /// 403.
    /// </summary>
    [DataContract]
    public class WPErrorResult : APIResult
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="WPErrorResult" /> class.
        /// </summary>
        public WPErrorResult() { }
        /// <summary>
        /// Initializes a new instance of the <see cref="WPErrorResult" /> class.
        /// </summary>
        public WPErrorResult(string code,string message,int status)
        {
            this.Code = code;
            this.Message = message;
            // Data must exist before its Status is set, or the next line would throw a
            // NullReferenceException.
            this.Data = new WPError();
            this.Data.Status = status;
        }
        /// <summary>
        /// Returns error code
        /// </summary>
        /// <value>error code</value>
        [DataMember(Name = "code", EmitDefaultValue = false, IsRequired = true)]
        [JsonProperty(PropertyName = "code")]
        public string Code { get; set; }
        /// <summary>
        /// Returns error message
        /// </summary>
        /// <value>error message</value>
        [DataMember(Name = "message", EmitDefaultValue = false, IsRequired = true)]
        [JsonProperty(PropertyName = "message")]
        public string Message { get; set; }
        /// <summary>
        /// Returns error data
        /// </summary>
        /// <value>error data</value>
        [DataMember(Name = "data", EmitDefaultValue = false, IsRequired = true)]
        [JsonProperty(PropertyName = "data")]
        public WPError Data { get; set; }
        /// <summary>
        /// Get the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.Append("class WPErrorResult {\n");
            sb.Append("  Code: ").Append(Code).Append("\n");
            sb.Append("  Message: ").Append(Message).Append("\n");
            // Data is dumped through WPError.ToString, so the status shows as a nested class
            // block.
            sb.Append("  Data: ").Append(Data).Append("\n");
            sb.Append("}\n");
            return sb.ToString();
        }
    }

	/// <summary>
	/// A labelled list of filter terms.
	/// </summary>
	public class WPFilterChoice : ModelObject
    {
        public WPFilterChoice() { }
        [DataMember(Name = "label", EmitDefaultValue = false)]
        [JsonProperty(PropertyName = "label")]
        public string Label { get; set; }

        [DataMember(Name = "filters", EmitDefaultValue = false)]
        [JsonProperty(PropertyName = "filters")]
        public List<WPFilterTerm> Filters { get; set; }
        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.Append("class WPFilterChoice {\n");
            sb.Append("  Label: ").Append(Label).Append("\n");
            // Term dumps are joined with no separator, since each already ends in a newline from
            // WPFilterTerm.ToString. A null list prints an empty Filters line.
            string filters = string.Empty;
            if (Filters != null)
            {
                foreach(var f in Filters)
                {
                    filters += f.ToString();
                }
            }
            sb.Append("  Filters: ").Append(filters).Append("\n");
            sb.Append("}\n");
            return sb.ToString();
        }

        /// <summary>
        /// This is a deep copy: each term is cloned, so editing the copy's terms or their value
        /// lists leaves this choice unchanged.
        /// </summary>
        public WPFilterChoice Clone()
        {
            WPFilterChoice clone = new WPFilterChoice();
            clone.Label = this.Label;
            clone.Filters = new List<WPFilterTerm>();
            // A null Filters list here becomes an empty list on the clone, so the clone's Filters
            // is never null.
            foreach (var f in this.Filters ?? new List<WPFilterTerm>())
                clone.Filters.Add(f.Clone());
            return clone;
        }
    }



    /// <summary>
    /// One filter key with its list of values.
    /// </summary>
    public class WPFilterTerm : ModelObject
    {
        public WPFilterTerm() { }
        [DataMember(Name="key",EmitDefaultValue = false)]
        [JsonProperty(PropertyName = "key")]
        public string Key { get; set; }

        [DataMember(Name = "values", EmitDefaultValue = false)]
        [JsonProperty(PropertyName = "values")]
        public List<string> Values { get; set; }

        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.Append("class WPFilterTerm {\n");
            sb.Append("  Key: ").Append(Key).Append("\n");
            // Values are joined with commas, so ["red","blue"] gives "red,blue". A null list gives
            // an empty string.
            string valsTxt = string.Join(",", Values ?? new List<string>());
            sb.Append("  Values: ").Append(valsTxt).Append("\n");
            sb.Append("}\n");
            return sb.ToString();
        }

        public WPFilterTerm Clone()
        {
            // ToList makes a new list holding the same strings, so adding to or removing from the
            // copy's Values leaves this term alone. A null Values stays null here, unlike Filters
            // in WPFilterChoice.Clone.
            return new WPFilterTerm { Key = this.Key, Values = this.Values?.ToList() };
        }
    }

}
