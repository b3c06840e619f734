/*
 * Declares the parameters of a list item component: display flags, text values, three line
 * fragments and a click callback. Its one method maps the Enter key onto OnClickCallback, so the
 * keyboard raises the same callback as a mouse click.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using System;

namespace AlreMex.Components
{
  public partial class RenriraListItem : RenriraComponentBase
  {
    [Parameter] public Boolean Static { get; set; } = false;
    [Parameter] public Boolean TwoLine { get; set; } = false;
    [Parameter] public Boolean ThreeLine { get; set; } = false;
    [Parameter] public Boolean Active { get; set; } = false;
    [Parameter] public Boolean Selected { get; set; } = false;
    [Parameter] public String Value { get; set; }
    [Parameter] public String Href { get; set; }
    [Parameter] public String Target { get; set; }
    [Parameter] public Boolean Ripple { get; set; } = true;
    [Parameter] public Boolean Dense { get; set; } = false;
    [Parameter] public Boolean Disabled { get; set; } = false;
    [Parameter] public Boolean Indented { get; set; } = false;
    [Parameter] public String Slot { get; set; }

    [Parameter] public String LeadingIcon { get; set; }

    [Parameter] public String TrailingIcon { get; set; }

    [Parameter] public Boolean Wrap { get; set; } = true;

    [Parameter] public RenderFragment ChildContent { get; set; }
    [Parameter] public RenderFragment LineOneContent { get; set; }
    [Parameter] public RenderFragment LineTwoContent { get; set; }
    [Parameter] public RenderFragment LineThreeContent { get; set; }

    [Parameter] public EventCallback<MouseEventArgs> OnClickCallback { get; set; }

    [Parameter]
    public Boolean PropagateClick
    {
      get; set;
    } = true;


    /// <summary>
    /// The key match is exact and case-sensitive, so only "Enter" triggers the callback and all
    /// other keys are ignored.
    /// </summary>
    private void OnKeyDownCallback(KeyboardEventArgs e)
    {
      if (e.Key == "Enter")
      {
        // null takes the place of the MouseEventArgs, so a handler must not rely on its argument
        // when the keyboard triggers it. The task is not awaited, so this method returns before
        // the handler finishes.
        OnClickCallback.InvokeAsync(null);
      }
    }
  }
}
