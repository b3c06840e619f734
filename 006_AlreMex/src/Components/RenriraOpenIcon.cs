/*
 * Declares the parameters of an open-state icon: an Open flag, an Orientation that defaults to
 * Vertical, a slot name and child content.
 */
using Microsoft.AspNetCore.Components;
using System;

namespace AlreMex.Components
{
  public partial class RenriraOpenIcon : RenriraComponentBase
  {
    [Parameter] public Boolean Open { get; set; }

    [Parameter] public Orientation Orientation { get; set; } = Orientation.Vertical;

    [Parameter] public String Slot { get; set; }

    [Parameter] public RenderFragment ChildContent { get; set; }
  }
}
