/*
 * Declares the parameters of a progress spinner. Mode takes its enum's default when unset,
 * Progress starts at 0, and stroke width and diameter default to 10 and 75.
 */
using Microsoft.AspNetCore.Components;
using System;

namespace AlreMex.Components
{
  public partial class RenriraProgressSpinner : RenriraComponentBase
  {
    [Parameter] public ProgressSpinnerMode Mode { get; set; }

    [Parameter] public Int32 Progress { get; set; }

    [Parameter] public Int32 StrokeWidth { get; set; } = 10;
    [Parameter] public Int32 Diameter { get; set; } = 75;

    [Parameter] public RenderFragment ChildContent { get; set; }
  }
}
