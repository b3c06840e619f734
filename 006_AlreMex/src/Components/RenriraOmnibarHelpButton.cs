/*
 * Declares a help button whose only parameter is a child content fragment.
 */
using Microsoft.AspNetCore.Components;

namespace AlreMex.Components
{
  public partial class RenriraOmnibarHelpButton : RenriraComponentBase
  {
    [Parameter] public RenderFragment ChildContent { get; set; }
  }
}
