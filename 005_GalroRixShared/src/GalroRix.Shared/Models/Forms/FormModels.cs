namespace GalroRix.Shared.Models.Forms;
using GalroRix.Shared.Enums;

using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using System.Text.Json.Serialization;

/// <summary>
/// Represents a form control for json decoding.
/// </summary>
[DataContract]
public class FormControl {
    #region Shared Properties
    /// <summary>
    /// Gets or sets the type of the form control.
    /// </summary>
    [DataMember(Order = 1)]
    [JsonPropertyName("type")]
    public FormControlType Type { get; set; }

    /// <summary>
    /// Gets or sets the label of the form control.
    /// </summary>
    /// <value>
    /// The label of the form control.
    /// </value>
    [DataMember(Order = 2)]
    [JsonPropertyName("label")]
    public string Label { get; set; } = null!;

    /// <summary>
    /// Gets or sets the subtype of the form control.
    /// </summary>
    [DataMember(Order = 3)]
    [JsonPropertyName("subtype")]
    public string? SubType { get; set; }

    /// <summary>
    /// Gets or sets the name of the form control.
    /// </summary>
    /// <value>
    /// The name of the form control.
    /// </value>
    [DataMember(Order = 4)]
    [JsonPropertyName("name")]
    public string? Name { get; set; }

    /// <summary>
    /// Gets or sets the placeholder of the form control.
    /// </summary>
    /// <value>
    /// The placeholder of the form control.
    /// </value>
    [DataMember(Order = 6)]
    [JsonPropertyName("placeholder")]
    public string? Placeholder { get; set; }

    /// <summary>
    /// Gets or sets an optional description for the form control.
    /// </summary>
    [DataMember(Order = 7)]
    [JsonPropertyName("description")]
    public string? Description { get; set; }
    #endregion

    /// <summary>
    /// Gets or sets a value indicating whether the form control is required.
    /// </summary>
    [DataMember(Order = 8)]
    [JsonPropertyName("required")]
    public bool Required { get; set; }

    /// <summary>
    /// Gets or sets the access type for the listed roles
    /// </summary>
    [DataMember(Order = 9)]
    [JsonPropertyName("access")]
    public AccessType Access { get; set; } = AccessType.None;

    /// <summary>
    /// Gets or sets the list of roles that have access to view this form control.
    /// </summary>
    [DataMember(Order = 10)]
    [JsonPropertyName("roleAccess")]
    [JsonConverter(typeof(RolesConverter))]
    public List<string> RoleAccess { get; set; } = [];

    /// <summary>
    /// Gets or sets the value to compare against when the selected value is not empty.
    /// </summary>
    [DataMember(Order = 11)]
    [JsonPropertyName("isNotEmpty")]
    public string? IsNotEmpty { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether the form control allows multiple selections.
    /// </summary>
    [DataMember(Order = 12)]
    [JsonPropertyName("multiple")]
    public bool Multiple { get; set; }

    /// <summary>
    /// Gets or sets the field associated with the form control.
    /// </summary>
    [DataMember(Order = 13)]
    [JsonPropertyName("field")]
    public string? Field { get; set; }

    /// <summary>
    /// Gets or sets the value of the form control.
    /// </summary>
    [DataMember(Order = 14)]
    [JsonPropertyName("value")]
    public string? Value { get; set; }

    /// <summary>
    /// Gets or sets the association rule type of the form control.
    /// </summary>
    [DataMember(Order = 15)]
    [JsonPropertyName("assocruletype")]
    [EnumDataType(typeof(AssociationRuleType))]
    public AssociationRuleType? AssociationRuleType { get; set; }

    /// <summary>
    /// Gets or sets the level of the form control.
    /// </summary>
    /// <value>
    /// The level of the form control.
    /// </value>
    [DataMember(Order = 16)]
    [JsonPropertyName("level")]
    public string? Level { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether the grade is inline or not.
    /// </summary>
    /// <value>
    ///   <c>true</c> if the grade is inline; otherwise, <c>false</c>.
    /// </value>
    [DataMember(Order = 17)]
    [JsonPropertyName("inline")]
    public bool Inline { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether the form control is visible in the UI.
    /// When the visibility of this form control cannot determined from its value, its parent is checked recursively
    /// for a value of <see langword="true"/>.
    /// </summary>
    [DataMember(Order = 18)]
    [JsonPropertyName("visible")]
    public bool? Visible { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether the form control can be edited by the user.
    /// </summary>
    [DataMember(Order = 19)]
    [JsonPropertyName("editable")]
    public bool Editable { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether the form should be sent to Salesforce once submitted.
    /// </summary>
    [DataMember(Order = 20)]
    [JsonPropertyName("sendToSalesforce")]
    public bool? SendToSalesforce { get; set; }

    /// <summary>
    /// Gets or sets the list of values associated with this form control.
    /// </summary>
    [DataMember(Order = 21)]
    [JsonPropertyName("values")]
    public List<FormControlValue>? Values { get; set; }

    /// <summary>
    /// Gets or sets the child components of the form control for nested forms.
    /// </summary>
    [DataMember(Order = 22)]
    [JsonPropertyName("formComponents")]
    public List<FormControl>? FormComponents { get; set; }

    /// <summary>
    /// Gets or sets The facet this control should be saved under in Salesforce
    /// </summary>
    [DataMember(Order = 22)]
    [JsonPropertyName("salesforceFacetName")]
    public string? SalesforceFacetName { get; set; }

    /// <summary>
    /// Gets or sets the smallest number a number control accepts.
    /// </summary>
    [DataMember(Order = 23)]
    [JsonPropertyName("min")]
    public int? Min { get; set; }

    /// <summary>
    /// Gets or sets the largest number a number control accepts.
    /// </summary>
    [DataMember(Order = 24)]
    [JsonPropertyName("max")]
    public int? Max { get; set; }

    /// <summary>
    /// Gets or sets the value the control had before the user's last change.
    /// </summary>
    [JsonIgnore]
    public string? OldValue { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether the control's value passed validation.
    /// </summary>
    [JsonIgnore]
    public bool? Valid { get; set; }
}

/// <summary>
/// Represents a form control value for the user.
/// </summary>
[DataContract]
public class FormControlValue {
    /// <summary>
    /// Gets or sets the label of the control value.
    /// </summary>
    [DataMember(Order = 1)]
    [JsonPropertyName("label")]
    public string Label { get; set; } = null!;

    /// <summary>
    /// Gets or sets the value of the control.
    /// </summary>
    /// <value>
    /// The value of the control.
    /// </value>
    [DataMember(Order = 2)]
    [JsonPropertyName("value")]
    public string Value { get; set; } = null!;

    /// <summary>
    /// Gets or sets a value indicating whether the control value is selected.
    /// </summary>
    [DataMember(Order = 3)]
    [JsonPropertyName("selected")]
    public bool Selected { get; set; }
}

/// <summary>
/// Represents the JSON configuration for form controls.
/// </summary>
[DataContract]
public class FormControlJsonConfig {
    /// <summary>
    /// Gets or sets the JSON configuration for form controls.
    /// </summary>
    [DataMember(Order = 1)]
    [JsonPropertyName("controls")]
    public FormControl Controls { get; set; } = null!;
}
