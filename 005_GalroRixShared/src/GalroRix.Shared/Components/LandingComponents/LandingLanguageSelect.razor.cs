/*
 * Renders a single-choice language picker. When a language is chosen, it stores the choice, makes
 * it the default culture and reloads the app. OnInitialized records the current culture name as
 * the preselected value and fills seven fixed options with localized labels. BuildRenderTree
 * passes these options to the select component, along with a callback that runs ChangeLocale.
 */
using System.Globalization;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;
using GalroRix.Resources;
using GalroRix.Shared.Interfaces;
using AlreMex;
using AlreMex.Components;

namespace GalroRix.Shared.Components.LandingComponents;


[Authorize]
public class LandingLanguageSelect : ComponentBase
{
    [Inject]
    private NavigationManager NavigationManager { get; set; } = null!;

    [Inject]
    private ISimpleSettings SimpleSettings { get; set; } = null!;

    [Inject]
    private IStringLocalizer<AppStrings> Loc { get; set; } = null!;

    /// <summary>
    /// Storage key under which the chosen culture name is saved.
    /// </summary>
    private const string CURRENT_LOCALE = "CURRENT_LOCALE";
    /// <summary>
    /// Get-only and filled in OnInitialized, which runs once per instance, so options are never
    /// added twice.
    /// </summary>
    private List<Option<string>> _availableLanguages { get; } = [];

    private string? _currentLocale { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "id", "settings--language-control");
        builder.AddAttribute(2, "style", "max-width: 400px;");
        builder.OpenComponent<RenriraSelect<string>>(3);
        builder.AddComponentParameter(4, "Options", _availableLanguages);
        builder.AddComponentParameter(5, "DefaultValue", _currentLocale);
        builder.AddComponentParameter(6, "Identifier", "settings--language-select");
        builder.AddComponentParameter(7, "Label", (string)Loc["SettingsLanguageSelect"]);
        builder.AddComponentParameter(8, "Multiple", false);
        builder.AddComponentParameter(9, "Required", true);
        // The handler awaits ChangeLocale, and the callback has this component as its receiver, so
        // Blazor re-renders the component after the handler completes.
        builder.AddComponentParameter(10, "ValueSelected",
            EventCallback.Factory.Create<SelectValueEventArgs<string>>(this, async args => { await ChangeLocale(args.Value); }));
        builder.CloseComponent();
        builder.CloseElement();
    }

    protected override void OnInitialized()
    {
        // Culture names such as "en-US" share the format of the option values, so the current
        // language is preselected when it is one of the seven.
        _currentLocale = CultureInfo.CurrentCulture.Name;
        _availableLanguages.Add(new Option<string>()
        {
            Label = Loc["navEnglish"],
            Value = "en-US"
        });
        _availableLanguages.Add(new Option<string>()
        {
            Label = Loc["navFrenchCanadian"],
            Value = "fr-CA"
        });
        _availableLanguages.Add(new Option<string>()
        {
            Label = Loc["navSpanishUS"],
            Value = "es-US"
        });
        _availableLanguages.Add(new Option<string>()
        {
            Label =  Loc["navKorean"],
            Value = "ko-KR"
        });
        _availableLanguages.Add(new Option<string>()
        {
            Label = Loc["navRussian"],
            Value = "ru-RU"
        });
        _availableLanguages.Add(new Option<string>()
        {
            Label = Loc["navSomali"],
            Value = "so-SO"
        });
        _availableLanguages.Add(new Option<string>()
        {
            Label = Loc["navVietnamese"],
            Value = "vi-VN"
        });
        base.OnInitialized();
    }

    private async ValueTask ChangeLocale(string locale)
    {
        // A null or empty selection is ignored. Any other value must be a valid culture name, or
        // the CultureInfo constructor throws before anything is saved.
        if (string.IsNullOrEmpty(locale)) return;
        var culture = new CultureInfo(locale);
        // Awaited before the reload so the value is written first; a 300-day lifetime is passed
        // with it.
        await SimpleSettings.SaveItem(CURRENT_LOCALE, locale, TimeSpan.FromDays(300));
        CultureInfo.DefaultThreadCurrentCulture = culture;
        CultureInfo.DefaultThreadCurrentUICulture = culture;
        // forceLoad true makes a full browser reload of the current address, so every component is
        // rebuilt under the new culture rather than just re-rendered.
        NavigationManager.NavigateTo(NavigationManager.Uri, true);
    }
}
