/*
 * Declares a scaffold layout with a Viewport flag, off by default, and child content.
 */
using Microsoft.AspNetCore.Components;
using System;

namespace AlreMex.Components
{
  public partial class RenriraScaffold : RenriraComponentBase
  {
    [Parameter] public Boolean Viewport { get; set; }

    [Parameter] public RenderFragment ChildContent { get; set; }
  }
}
