/*
 * Declares the parameters of a generic menu whose options carry values of type T. Open with
 * OpenChanged follows Blazor's two-way binding pattern, so a parent can use @bind-Open.
 */
using Microsoft.AspNetCore.Components;
using System;
using System.Collections.Generic;

namespace AlreMex.Components
{
  public partial class RenriraMenu<T> : RenriraComponentBase
  {
    [Parameter] public Boolean Open { get; set; }

    [Parameter]
    public PopupPlacement Placement { get; set; } = PopupPlacement.BottomLeft;
    [Parameter] public Boolean Dense { get; set; }

    [Parameter] public IList<MenuOption<T>> Options { get; set; }
    
    [Parameter] public String IconClass { get; set; } = "ixrolia-icons";

    [Parameter] public RenderFragment ChildContent { get; set; }

    [Parameter] public EventCallback<Boolean> OpenChanged { get; set; }
  }
}
