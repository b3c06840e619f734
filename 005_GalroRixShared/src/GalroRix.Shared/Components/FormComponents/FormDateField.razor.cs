/*
 * Binds a form control to a date picker that accepts only picked dates and uses the invariant
 * culture. The picker shows Value as its date string. Each change goes through OnDateChanged,
 * which stores the date, sets validity from whether a date is present and notifies the parent. The
 * picker's Invalid and Required flags mirror Valid and Required.
 */
using System.Globalization;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using GalroRix.Shared.Extensions;
using GalroRix.Shared.Services;
using AlreMex;
using AlreMex.Components;
using Microsoft.AspNetCore.Authorization;

namespace GalroRix.Shared.Components.FormComponents;

[Authorize]
public class FormDateField : FormComponentBase<string?>
{
    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        __builder.OpenComponent<AlreMex.Components.RenriraDatePicker>(0);
        __builder.AddComponentParameter(1, "Label", FormControl?.Label?.SanitizeHtmlString());
        __builder.AddComponentParameter(2, "DateString", Value);
        __builder.AddComponentParameter(3, "DateStringChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<string?>(this, OnDateChanged));
        __builder.AddComponentParameter(4, "DateSelectOnly", true);
        __builder.AddComponentParameter(5, "Culture", CultureInfo.InvariantCulture);
        __builder.AddComponentParameter(6, "Density", Density);
        __builder.AddComponentParameter(7, "Invalid", !Valid);
        __builder.AddComponentParameter(8, "Required", Required);
        __builder.CloseComponent();
    }
    
    /// <summary>
    /// Any non-empty string is valid. A null or empty date marks the field invalid and puts "" into
    /// Value, while FormControl.Value keeps the raw date, which may be null.
    /// </summary>
    private async Task<string?> OnDateChanged(string? date)
    {
        Value = string.IsNullOrEmpty(date) ? string.Empty : date;
        FormControl!.Value = date;
        Valid = !string.IsNullOrEmpty(date);

        await StateHasChangedAsync();
        await ValidChanged.InvokeAsync(Valid);
        // ValueChanged receives the raw date, so a parent can get null even though Value holds "".
        await ValueChanged.InvokeAsync(date);
        // Never returns null; a cleared date comes back as "".
        return Value ?? string.Empty;
    }
}
