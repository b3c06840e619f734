/*
 * Gives a set of radios one shared name and passes a child's new value to the parent through
 * ValueChanged. When no GroupName is given, it uses the component's Identifier.
 */
using Microsoft.AspNetCore.Components;
using System;

namespace AlreMex.Components
{
  public partial class RenriraRadioGroup : RenriraComponentBase
  {
    [Parameter]
    public String GroupName { get; set; }

    [Parameter]
    public String AriaLabel { get; set; }

    [Parameter]
    public RenderFragment ChildContent { get; set; }

    [Parameter]
    public String Value { get; set; }

    [Parameter]
    public EventCallback<String> ValueChanged { get; set; }

    internal void SetValueChange(String value)
    {
      // Not awaited, so the radio's OnChange goes on before the parent's handler finishes.
      ValueChanged.InvokeAsync(value);
    }

    protected override void OnInitialized()
    {
      base.OnInitialized();
      // Filled in at initialization, before child radios read GroupName in GetGroupName; an empty
      // string counts as unset.
      if (String.IsNullOrEmpty(GroupName))
      {
        GroupName = Identifier;
      }
    }
  }
}
