/*
 * A radio button that stands alone or joins a RenriraRadioGroup received as a cascading value. On
 * change it stores the new value, forwards it to the group if one is present, and re-renders. Its
 * group name comes from the group, or else from its own Identifier.
 */
using Microsoft.AspNetCore.Components;
using System;

namespace AlreMex.Components
{
  public partial class RenriraRadio : RenriraComponentBase
  {
    private RenriraRadioGroup _parent;

    [Parameter] public Boolean Dense { get; set; }

    [Parameter] public String Label { get; set; }

    [Parameter] public String Value { get; set; }

    [Parameter] public RenderFragment ChildContent { get; set; }

    [CascadingParameter]
    internal RenriraRadioGroup RenriraRadioGroup
    {
      get => _parent;
      set => _parent = value;
    }

    [CascadingParameter]
    public EventCallback<String> ValueChanged { get; set; } 

    private void OnChange(ChangeEventArgs e)
    {
      // The cast assumes the change event carries a string value.
      Value = (String)e.Value;

      if(_parent != null) { 
        _parent.SetValueChange((String)e.Value);
      }

      this.StateHasChanged();
    }

    /// <summary>
    /// Radios in one group share its name; a standalone radio uses its Identifier, so it forms a
    /// group of its own.
    /// </summary>
    private String GetGroupName()
    {
      if(_parent != null)
      {
        return _parent.GroupName;
      }
      return Identifier.ToString();
    }
  }
}
