/*
 * Scale control configured with a maximum width, defaulting to 100, and a unit string, defaulting
 * to "metric". Disposal unregisters it from its parent through the base class, then releases and
 * clears any JavaScript object reference.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using System.Text.Json.Serialization;

namespace MapBox.Blazor.Components
{
    /// <summary>
    /// Component for ScaleControl
    /// </summary>
    public class ScaleControl : MapComponent
    {
        [Parameter]
        public int MaxWidth { get; set; } = 100;
        [Parameter]
        public string Unit { get; set; } = "metric";

        internal IJSObjectReference? JsObjectReference { get; set; }
        public override async ValueTask DisposeAsync()
        {
            await base.DisposeAsync();
            if (JsObjectReference is not null)
            {
                await JsObjectReference.DisposeAsync();
            }

            JsObjectReference = null;
        }
    }
}
