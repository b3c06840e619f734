/*
 * Declares the parameters of a top app bar: a title, layout flags, and one Include flag for each
 * optional button, namely menu, search, help, notification, app launcher and profile.
 */
using Microsoft.AspNetCore.Components;
using System;

namespace AlreMex.Components
{
  public partial class RenriraOmnibar : RenriraComponentBase
  {
    [Parameter] public String Title { get; set; }
    [Parameter] public Boolean Prominent { get; set; }
    [Parameter] public Boolean Fixed { get; set; }

    /// <summary>
    /// Raised and Logo are the only flags here that start as true; a caller must pass false to turn
    /// them off, while every other flag is off unless set.
    /// </summary>
    [Parameter] public Boolean Raised { get; set; } = true;

    [Parameter] public Boolean IncludeMenu { get; set; }
    [Parameter] public Boolean IncludeSearch { get; set; }
    [Parameter] public Boolean IncludeHelp { get; set; }
    [Parameter] public Boolean IncludeNotification { get; set; }
    [Parameter] public Boolean IncludeAppLauncher { get; set; }
    [Parameter] public Boolean IncludeProfile { get; set; }

    [Parameter] public Boolean Logo { get; set; } = true;

    [Parameter] public String Slot { get; set; }

    [Parameter] public RenderFragment ChildContent { get; set; }
  }
}
