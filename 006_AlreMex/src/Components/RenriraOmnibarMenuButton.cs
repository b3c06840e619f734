/*
 * Declares a menu button with child content and an OnMenuClick callback that receives the mouse
 * event arguments.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;

namespace AlreMex.Components
{
  public partial class RenriraOmnibarMenuButton : RenriraComponentBase
  {
    [Parameter] public RenderFragment ChildContent { get; set; }

    [Parameter] public EventCallback<MouseEventArgs> OnMenuClick { get; set; }
  }
}
