using MapBox.Blazor.Models;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.JSInterop;
using System.Text.Json.Serialization;

namespace MapBox.Blazor.Components
{
    /// <summary>
    /// Component to add popup to map
    /// </summary>
    public class MapBoxPopup : MapComponent
    {
        /// <summary>
        /// Event is invoked when custom event is triggered.
        /// This is invoked with events from Mapbox directly.
        /// See <see href="https://docs.mapbox.com/mapbox-gl-js/example/popup-events/">Mapbox documentation</see> for more information.
        /// </summary>
        [JsonIgnore]
        public EventHandler<CustomEventArgs> OnCustomEvent { get; set; } = new((sender, args) => { });
        /// <summary>
        /// Id of div tag where popup is shown from.
        /// This tag has to be defined in HTML document somewhere else.
        /// </summary>
        [JsonPropertyName("htmlContentId")]
        public string Id { get; set; } = Guid.NewGuid().ToString();
        /// <summary>
        /// Configurations for popup
        /// </summary>
        [JsonPropertyName("options")]
        public MapBoxPopupOptions Options = new MapBoxPopupOptions();
        /// <summary>
        /// Set by injection or through the constructor overload. RefreshContentAsync needs it
        /// whenever HTMLContent is empty.
        /// </summary>
        [Inject]
        private IJSRuntime _jsRuntime { get; set; }

        [JsonIgnore]
        internal IJSObjectReference? _jsObjectReference;

        /// <summary>
        /// Invoked at the start of every RefreshContentAsync, even before the popup exists in JS.
        /// The 3D layer uses it to re-send its label.
        /// </summary>
        [Parameter, JsonIgnore]
        public EventHandler RefreshContentCallback { get; set; } = new((sender, args) => { });

        /// <summary>
        /// Serialized so JS can call back into CustomPopupEvent. It is created once and reused, so
        /// every call shares one reference.
        /// </summary>
        [JsonPropertyName("dotnetRef")]
        [JsonInclude]
        internal DotNetObjectReference<MapBoxPopup> _dotNetObjectReference => _dotNetObjectReferenceInstance ??= DotNetObjectReference.Create(this);

        private DotNetObjectReference<MapBoxPopup>? _dotNetObjectReferenceInstance;

        public MapBoxPopup()
        {

        }
        public MapBoxPopup(IJSRuntime jsRuntime)
        {
            _jsRuntime = jsRuntime;
        }
        /// <summary>
        /// A string indicating responsive placement relative to anchor.
        /// </summary>
        [Parameter, JsonIgnore]
        public string? Anchor { get => Options.Anchor; set => Options.Anchor = value; }
        /// <summary>
        /// Space-separated CSS class names to add to popup container
        /// </summary>
        [Parameter, JsonIgnore]
        public string? ClassName { get => Options.ClassName; set => Options.ClassName = value; }
        /// <summary>
        /// Show close button
        /// </summary>
        [Parameter, JsonIgnore]
        public bool CloseButton { get => Options.CloseButton; set => Options.CloseButton = value; }
        /// <summary>
        /// Close if close button clicked
        /// </summary>
        [Parameter, JsonIgnore]
        public bool CloseOnClick { get => Options.CloseOnClick; set => Options.CloseOnClick = value; }
        /// <summary>
        /// If true, the popup will closed when the map moves.
        /// </summary>
        [Parameter, JsonIgnore]
        public bool CloseOnMove { get => Options.CloseOnMove; set => Options.CloseOnMove = value; }
        /// <summary>
        /// Automatically focus after open on already open popup.
        /// </summary>
        [Parameter, JsonIgnore]
        public bool FocusAfterOpen { get => Options.FocusAfterOpen; set => Options.FocusAfterOpen = value; }
        /// <summary>
        /// A CSS max-with property. Default 240px.
        /// </summary>
        [Parameter, JsonIgnore]
        public string MaxWidth { get => Options.MaxWidth; set => Options.MaxWidth = value; }
        /// <summary>
        /// Adjust fine tune of popup
        /// </summary>
        [Parameter, JsonIgnore]
        public Dictionary<string, List<double>> Offset { get => Options.Offset; set => Options.Offset = value; }

        /// <summary>
        /// HTML Content of popup
        /// </summary>
        [Parameter]
        [JsonPropertyName("content")]
        public string? HTMLContent { get; set; }

        /// <summary>
        /// When HTMLContent is null or empty, the HTML is read from the hidden div this component
        /// renders under Id. Otherwise HTMLContent is used.
        /// </summary>
        public async ValueTask RefreshContentAsync()
        {
            RefreshContentCallback.Invoke(this, EventArgs.Empty);
            if (_jsObjectReference == null)
            {
                return;
            }

            string? htmlContent;

            if (string.IsNullOrEmpty(HTMLContent))
            {
                // Relies on the div from BuildRenderTree being present in the document.
                var htmlPopupContent = await _jsRuntime.InvokeAsync<IJSObjectReference>("document.getElementById", Id);
                htmlContent = await htmlPopupContent.InvokeAsync<string>("getHTML");
            }
            else
            {
                htmlContent = HTMLContent;
            }

            await _jsObjectReference.InvokeVoidAsync("setHTML", htmlContent);
        }

        /// <summary>
        /// Called from JS with the Mapbox event name and its payload.
        /// </summary>
        [JSInvokable("CustomPopupEvent")]
        public void CustomPopupEvent(string @event, object data)
        {
            OnCustomEvent.Invoke(this, new CustomEventArgs(@event, data));
        }

        /// <summary>
        /// Removes the popup from the map before disposing the handle. The .NET reference is
        /// disposed last.
        /// </summary>
        public override async ValueTask DisposeAsync()
        {
            await base.DisposeAsync();
            if (_jsObjectReference is not null)
            {
                await _jsObjectReference.InvokeVoidAsync("remove");
                await _jsObjectReference.DisposeAsync();
                _jsObjectReference = null;
            }
            _dotNetObjectReferenceInstance?.Dispose();
            _dotNetObjectReferenceInstance = null;
        }
        /// <summary>
        /// Renders ChildContent hidden inside a div carrying the popup Id, so its markup can serve
        /// as popup HTML without showing on the page. This replaces the base render, so no Parent
        /// is cascaded to children.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            __builder.OpenElement(0, "div");
            __builder.AddAttribute(1, "id", Id);
            __builder.AddAttribute(2, "style", "display: none;");
            __builder.AddContent(3, ChildContent);
            __builder.CloseElement();
        }
    }
}
