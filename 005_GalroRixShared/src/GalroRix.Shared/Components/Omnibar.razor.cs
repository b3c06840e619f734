/*
 * Holds the parameters, injected services and initialization logic behind the omnibar's render
 * tree; the menu button's visibility is decided once on initialization.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using GalroRix.Resources;
using GalroRix.Shared.Interfaces;
using System;
using System.Threading.Tasks;

namespace GalroRix.Shared.Components;

[Authorize]
public partial class Omnibar
{
    /// <summary>
    /// Screen width above which the menu button is hidden on browser and Mac Catalyst.
    /// </summary>
    const int MAX_DIMENSIONS = 1000;
    private NavMenu _navMenu;

    [Parameter]
    public string DistrictMessage { get; set; }

    [Parameter]
    public bool ShowNotFound { get; set; }

    [Parameter]
    public bool AllowMenuIcon { get; set; } = true;

    [Parameter]
    public bool AllowNavMenu { get; set; } = true;

    [Parameter]
    public bool AllowInfoIcon { get; set; } = true;

    [Parameter]
    public bool UserAuthenticated { get; set; }

    [Inject]
    private NavigationManager NavigationManager { get; set; }

    [Inject]
    private IDeviceSettings DeviceSettings { get; set; }

    [Inject]
    private IStringLocalizer<AppStrings> Loc { get; set; }

    private bool _showMenuIcon { get; set; }

    protected override async Task OnInitializedAsync()
    {
        await base.OnInitializedAsync();
        // With AllowMenuIcon false the screen is never queried, and _showMenuIcon keeps its
        // default false.
        if (!AllowMenuIcon) return;

        var dimensions = await DeviceSettings.GetScreenDimensionsAsync();

        // Hidden only for browser or Mac Catalyst wider than 1000: a 1200-wide browser hides it,
        // but a browser exactly 1000 wide shows it, as do other platforms.
        _showMenuIcon = (OperatingSystem.IsBrowser() ||
            OperatingSystem.IsMacCatalyst()) &&
            dimensions.Width > MAX_DIMENSIONS ? false : true;
    }

    private void HelpButonClick()
    {
        NavigationManager.NavigateTo("/submitfeedback");
    }
}
