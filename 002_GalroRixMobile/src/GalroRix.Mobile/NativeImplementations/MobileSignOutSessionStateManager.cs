/*
 * Signs the user out on the device in three steps: it records a local sign-out marker in
 * Preferences, clears every stored token through the authentication provider, and opens the login
 * page as a modal. ValidateSignOutState accepts a sign-out only when that marker is present, and
 * removes the marker when it does.
 */
using Microsoft.AspNetCore.Components.WebAssembly.Authentication;
using GalroRix.Models;
using GalroRix.Shared.Interfaces;
using System.Net.Http;
using System.Text.Json;
using System.Threading;

namespace GalroRix.Mobile.NativeImplementations;
public class MobileSignOutSessionStateManager : SignOutSessionStateManager
{
    /// <summary>
    /// Stored as JSON under SIGN_OUT_STATE_KEY. Instance is the only value written, and its Local
    /// is true.
    /// </summary>
    private struct SignOutState
    {
        public static readonly SignOutState Instance = new SignOutState
        {
            Local = true
        };

        public bool Local { get; set; }
    }

    private const string SIGN_OUT_STATE_KEY = "GalroRix.App.NativeImplementations.MobileSignoutSessionStateManager.SignOutState";

    private readonly MobileAuthenticationStateProvider _mobileAuthenticationStateProvider;
    private SemaphoreSlim _signOutPageLock = new(1);
    public MobileSignOutSessionStateManager(MobileAuthenticationStateProvider mobileAuthenticationStateProvider) : base(null!)
    {
        _mobileAuthenticationStateProvider = mobileAuthenticationStateProvider;
    }

    public override async ValueTask SetSignOutState()
    {
        // The gate is released only after the login modal has been pushed on the UI thread, so a
        // second sign-out waits until then. This method itself returns right after dispatching.
        await _signOutPageLock.WaitAsync();
        Preferences.Set(SIGN_OUT_STATE_KEY, JsonSerializer.Serialize<SignOutState>(SignOutState.Instance));
        // Passing all nulls removes all five token keys and notifies authentication-state
        // listeners.
        await _mobileAuthenticationStateProvider.SetAccessTokenAsync(null!, null!, null!, null, null);

        TaskCompletionSource tcs = new();
        Microsoft.Maui.Controls.Application.Current!.Dispatcher.Dispatch(async () =>
        {
            await Microsoft.Maui.Controls.Application.Current.MainPage!.Navigation.PushModalAsync(new LoginPage(_mobileAuthenticationStateProvider, tcs), animated: true);
            _signOutPageLock.Release();
        });
    }

    public override async Task<bool> ValidateSignOutState()
    {
        // A missing entry yields default(SignOutState), whose Local is false, so validation fails.
        // A stored marker is removed, so a sign-out validates only once.
        SignOutState state = await GetSignOutState();
        if (state.Local)
        {
            await ClearSignOutState();
            return true;
        }
        return false;
    }

    private ValueTask<SignOutState> GetSignOutState()
    {
        string cacheEntry = Preferences.Get(SIGN_OUT_STATE_KEY, string.Empty);
        if (cacheEntry == string.Empty)
        {
            return ValueTask.FromResult(default(SignOutState));
        }

        return ValueTask.FromResult(DeserializeSignOutState(cacheEntry));
    }

    private SignOutState DeserializeSignOutState(string result)
    {
        return JsonSerializer.Deserialize<SignOutState>(result)!;
    }

    private ValueTask ClearSignOutState()
    {
        Preferences.Remove(SIGN_OUT_STATE_KEY);
        return ValueTask.CompletedTask;
    }
}
