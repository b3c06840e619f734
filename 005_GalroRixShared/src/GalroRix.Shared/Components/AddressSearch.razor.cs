using AlreMex.Components;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging;
using GalroRix.Models;
using GalroRix.Resources;
using GalroRix.Shared.Interfaces;
using Refit;
using AlreMex;

namespace GalroRix.Shared.Components;

[Authorize]
public class AddressSearch : ComponentBase
{
	#region Dependency Injection

	/// <summary>
	/// Logs diagnostic information used by this component
	/// </summary>
	[Inject]
	private ILogger<AddressSearch> Logger { get; set; } = null!;
	[Inject]
	private INetworkService NetworkService { get; set; } = null!;

	/// <summary>
	/// Dependency injection for Localizing strings of display text.
	/// </summary>
	[Inject]
	private IStringLocalizer<AppStrings> Loc { get; set; } = null!;

	#endregion

	#region Properties

	/// <summary>
	/// Used for passing in the District Information which is required to perform the search.
	/// </summary>
	[Parameter, EditorRequired]
	public DistrictInformation DistrictInfo { get; set; } = null!;

	private string _address = string.Empty;
	/// <summary>
	/// Represents the text of the address being searched for and the address returned from the component.
	/// </summary>
	[Parameter]
	public string Address
	{
		get { return _address; }
		set
		{
			// Only a real change raises AddressChanged, so when the parent binds the same value
			// back, the callback does not fire again.
			if (_address != value)
			{
				_address = value;
				AddressChanged.InvokeAsync(_address);
			}
		}
	}
	/// <summary>
	/// Event Callback used to return value of Address property
	/// </summary>
	[Parameter]
	public EventCallback<string> AddressChanged { get; set; }

	private double _x, _y;
	private string _streetName = null!;
	private string _suffixType = null!;
	private const double Tolerance = 0.00001;
	/// <summary>
	/// Represents the selected address as a tuple object that contains a single X and Y location that can be represented as a point.
	/// This is returned based on an address and district information being passed within the EventCallback
	/// </summary>
	[Parameter]
	public (double, double, string, string) AddressLocation
	{
		get { return (_x, _y, _streetName, _suffixType); }
		set
		{
			// Coordinates are compared within Tolerance, so a change smaller than 0.00001 on both
			// axes is not reported. Street name and suffix must match exactly.
			if (Math.Abs(_x - value.Item1) > Tolerance || Math.Abs(_y - value.Item2) > Tolerance || _streetName != value.Item3 || _suffixType != value.Item4)
			{
				_x = value.Item1;
				_y = value.Item2;
				_streetName = value.Item3;
				_suffixType = value.Item4;
				AddressLocationChanged.InvokeAsync((_x, _y, _streetName, _suffixType));
			}
		}
	}
	/// <summary>
	/// Event Callback used to return value of AddressLocation
	/// </summary>
	[Parameter]
	public EventCallback<(double, double, string, string)> AddressLocationChanged { get; set; }

	/// <summary>
	/// Represents the list of possible address matches based on the initial search.
	/// </summary>
	private readonly List<Option<string>> _addressMatches = [];

	/// <summary>
	/// This value is passed straight to the candidate lookup.
	/// </summary>
	[Parameter]
	public bool SearchAnonymously {  get; set; } = false;

	#endregion

	/// <summary>
	/// Renders the address auto complete with its text field.
	/// </summary>
	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
		builder.OpenComponent<RenriraAutoComplete<string>>(0);
		builder.AddComponentParameter(1, "FilterFunc", new Func<AutoCompleteFilterData, Task<List<Option<string>>>>(SuggestAddressAsync));
		builder.AddComponentParameter(2, "Debounce", 1000);
		builder.AddComponentParameter(3, "OnChangeCallback", EventCallback.Factory.Create<AutoCompleteChangeEventArgs<string>>(this, (AutoCompleteChangeEventArgs<string> args) => UpdateAddressWhenChanged(args.Value)));
		builder.AddComponentParameter(4, "Style", "width: 100%");
		builder.AddAttribute(5, "ChildContent", (RenderFragment)(contentBuilder =>
		{
			contentBuilder.OpenComponent<RenriraTextField>(6);
			contentBuilder.AddComponentParameter(7, "Label", "Address");
			contentBuilder.AddComponentParameter(8, "MaxLength", 2000);
			contentBuilder.AddComponentParameter(9, "Required", true);
			contentBuilder.CloseComponent();
		}));
		builder.CloseComponent();
	}

	/// <summary>
	/// Updates the address when the address value has changed.
	/// </summary>
	/// <param name="addressValue">The string of the address value.</param>
	private void UpdateAddressWhenChanged(string addressValue)
	{
		// Text that was typed but never returned by a search leaves Address and AddressLocation
		// unchanged.
		if (!_addressMatches.Any())
		{
			return;
		}

		var selectedAddress = _addressMatches.FirstOrDefault(a => a.Value == addressValue);
		if (selectedAddress == null)
		{
			return;
		}

		// Parse the value and only if parsing successful, set the address location
		var values = selectedAddress.Value.Split('|');
		// Option values are built as "X|Y|StreetName|SuffixType". If either name contains '|', the
		// split yields more than four parts and the selection is ignored. The disabled
		// placeholder's empty value also stops here.
		if (values.Length != 4)
		{
			return;
		}

		// Formatting in SuggestAddressAsync and parsing here both use the current culture, so the
		// numbers round-trip.
		bool successx = double.TryParse(values[0], out var xvalue);
		bool successy = double.TryParse(values[1], out var yvalue);

		if (successx && successy)
		{
			// Address is set before AddressLocation, so AddressChanged fires before
			// AddressLocationChanged.
			Address = selectedAddress.Label;
			AddressLocation = (xvalue, yvalue, values[2], values[3]);
		}
	}

	private async Task<List<Option<string>>> SuggestAddressAsync(AutoCompleteFilterData data)
	{
		// The list returned here is the same instance that UpdateAddressWhenChanged searches, so a
		// selection always resolves against the latest search.
		_addressMatches.Clear();

		// With no district guid, the list comes back empty, without the "no results" entry.
		if (string.IsNullOrEmpty(DistrictInfo?.DistrictGuid))
		{
			Logger.LogWarning("No district information available for address search");
			return _addressMatches;
		}

		var apiAddressRequest = new FindAddressCandidateRequest { Query = data.FilterText };

		// Get possible addresses
		ApiResponse<IEnumerable<GalroRix.Models.LocatedAddress>> response = await NetworkService.FindAddressCandidateAsync(apiAddressRequest, DistrictInfo.DistrictConfiguration?.ProxyLocation!, DistrictInfo.DistrictGuid, SearchAnonymously);
		if (response is not null && response.IsSuccessStatusCode && response.Content != null)
		{
			_addressMatches.AddRange(response.Content.Select(a => new Option<string>()
			{
				Value = $"{a.X}|{a.Y}|{a.StreetName}|{a.SuffixType}",
				Label = a.Address,
			}));
		}

		// A failed call and an empty result both end with one disabled entry whose value is empty.
		if (!_addressMatches.Any())
		{
			Logger.LogWarning($"AddressComponent: Address: {response?.Content} - No Results");
			_addressMatches.Add(new Option<string>()
			{
				Value = "",
				Label = Loc["SchoolSearchNoResults"],
				Disabled = true
			});
		}

		return _addressMatches;
	}
}
