/*
 * Bridges an app launcher button to a JavaScript helper on window.alreMexInterop. After the first
 * render it registers a DotNetObjectReference under the component's Identifier. The script can
 * then call JSOptionsCallback to fetch options and JSSelectCallback to report a choice, which is
 * passed on to OptionSelectedCallback. Disposal unregisters the callback and then releases the
 * reference.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace AlreMex.Components
{
  public partial class RenriraOmnibarAppLauncherButton : RenriraComponentBase, IAsyncDisposable
  {
    [Parameter] public String Slot { get; set; }

    [Parameter] public Func<Task<List<AppLauncherOption>>> GetOptionsAction { get; set; }

    [Parameter] public EventCallback<Object> OptionSelectedCallback { get; set; }

    [Inject] private IJSRuntime JSRuntime { get; set; }

    private DotNetObjectReference<RenriraOmnibarAppLauncherButton> dotNetObjectReference;

    protected override void OnInitialized()
    {
      // Created here so the reference exists before the first OnAfterRenderAsync hands it to
      // JavaScript.
      dotNetObjectReference = DotNetObjectReference.Create(this);
    }


    protected override async Task OnAfterRenderAsync(Boolean firstRender)
    {
      // Registration runs only once; later renders reuse the same reference.
      if(firstRender)
      {
        await JSRuntime.InvokeVoidAsync("window.alreMexInterop.renriraOmnibarAppLauncherButton.addOptionCallback", Identifier, dotNetObjectReference);
      }
    }

    public async ValueTask FocusFirstAsync()
    {
      await JSRuntime.InvokeVoidAsync("window.alreMexInterop.renriraOmnibarAppLauncherButton.focusFirst", Identifier);
    }

    [JSInvokable]
    public async ValueTask<List<AppLauncherOption>> JSOptionsCallback()
    {
      // If GetOptionsAction is unset or returns a null task, the method returns an empty list
      // instead of null.
      Task<List<AppLauncherOption>> optionsTask = GetOptionsAction?.Invoke();
      if (optionsTask != null)
      {
        return await optionsTask;
      }
      return new List<AppLauncherOption>();
    }

    [JSInvokable]
    public async void JSSelectCallback(Object data)
    {
      await OptionSelectedCallback.InvokeAsync(data);
    }

    public async ValueTask DisposeAsync()
    {
      try
      {
        // Any error from unregistering is swallowed, so disposal still reaches the reference
        // release below.
        await JSRuntime.InvokeVoidAsync("window.alreMexInterop.renriraOmnibarAppLauncherButton.removeOptionCallback", Identifier);
      }
      catch(Exception) { } // Ignore

      // The reference is released after unregistering, and ?. covers the case where it was never
      // created.
      dotNetObjectReference?.Dispose();
    }
  }
}
