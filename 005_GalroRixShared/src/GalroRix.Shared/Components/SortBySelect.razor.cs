using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using GalroRix.Models;
using AlreMex;
using AlreMex.Components;

namespace GalroRix.Shared.Components;

/// <summary>
/// Wraps a RenriraSelect and reports the chosen option's string value to the parent through
/// OnChange.
/// </summary>
[Authorize]
public class SortBySelect : ComponentBase
{
    #region Parameters
    
    /// <summary>
    /// Text label in which to denote this as "Sort By" element
    /// </summary>
    [Parameter]
    public string Label { get; set; }
    
    /// <summary>
    /// Defines Component OnChange event
    /// </summary>
    [Parameter]
    public EventCallback<string> OnChange { get; set; }
    #endregion
    #region Properties

    /// <summary> Unique identifier used for the renrira-select component. </summary>
    private Guid _identifier;

    /// <summary> Contains a list of _options for the renrira-select component to render. </summary>
    private List<Option<string>> _options { get; set; }

    /// <summary> Contains the string value of the option chosen by the user. </summary>
    private string _selectedValue { get; set; }

    #endregion
    #region Events
    /// <summary> Assigns a unique identifier for the renrira-select component. </summary>
    protected override void OnInitialized()
    {
        // Generated once per instance, so the identifier stays the same across re-renders and each
        // sort select on a page gets its own "sortby-select-<guid>" id.
        _identifier = System.Guid.NewGuid();
        base.OnInitialized();
    }
    
    /// <summary> Handler for the `OnChange` event on the renrira-select component. Interprets the `ValueChangedEventArgs.Value` as a string and calls the `OnChange` parameter event. </summary>
    /// <param name="e">`ValuechangedEventArgs` passed by the renrira-select component</param>
    private async Task OnChangeHandler(SelectValueEventArgs<string> e)
    {
        // The field is updated before the parent callback runs, so it already holds the new value
        // during that call.
        _selectedValue = e.Value;
        await OnChange.InvokeAsync(_selectedValue);
    }

    #endregion
    #region Rendering

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Sequence numbers are fixed literals so Blazor's diff can match frames between renders;
        // gaps between them are allowed.
        builder.OpenComponent<RenriraSelect<string>>(0);
        builder.AddComponentParameter(1, "Identifier", $"sortby-select-{_identifier}");
        builder.AddComponentParameter(2, "Class", "sort-by--select");
        builder.AddComponentParameter(3, "Density", default(SelectDensityType));
        // The same Label text serves as both the placeholder and the label.
        builder.AddComponentParameter(4, "Placeholder", Label);
        builder.AddComponentParameter(5, "Label", Label);
        builder.AddComponentParameter(6, "ValueSelected", EventCallback.Factory.Create<SelectValueEventArgs<string>>(this, OnChangeHandler));
        builder.AddComponentParameter(7, "Options", _options);
        builder.CloseComponent();

        // Emitted as a sibling after the select on every render; the class set above ties the
        // select to this 100px width.
        builder.AddMarkupContent(9, "<style>\n    .sort-by--select{\n        width: 100px;\n    }\n</style>");
    }

    #endregion
}
