/*
 * Turns an error code name, passed in as text, into the graphic, title and message of an
 * information-state panel for adding a student. On each parameter set, OnParametersSetAsync parses
 * the text into ErrorCodes and fills three fields through three independent switches.
 * BuildRenderTree then hands those fields to InformationState. The switches group codes
 * differently, so one code can get its own message but a shared title or the generic graphic.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging;
using GalroRix.Resources;

namespace GalroRix.Shared.Components;

[Authorize]
public class AddStudentNotFoundError : ComponentBase
{
	#region Dependency Injection

	/// <summary>
	/// Logs diagnostic information used by this component
	/// </summary>
	[Inject]
	private ILogger<AddStudentControl> Logger { get; set; } = null!;

	/// <summary>
	/// Dependency injection for Localizing strings of display text.
	/// </summary>
	[Inject]
	private IStringLocalizer<AppStrings> Loc { get; set; } = null!;

	#endregion

	#region Properties

	/// <summary>
	/// Holds the name of an ErrorCodes member, such as "NoStudentsMatched". Null, empty or
	/// unparsable text leaves the fields below as they were.
	/// </summary>
	[Parameter]
	public string ErrorCodeString { get; set; }	

	/// <summary>
	/// These fields are written only by OnParametersSetAsync and read by BuildRenderTree. Until a
	/// valid code arrives, the three strings are null and _errorCode holds its default value.
	/// </summary>
	internal ErrorCodes _errorCode { get; set; }

	internal string _graphicSVGUrl { get; set; }

	internal string _errorMessage;

	internal string _errorTitle { get; set; }

	#endregion

	/// <summary>
	/// Renders the error state for the current error code.
	/// </summary>
	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
		builder.OpenElement(0, "div");
		builder.AddAttribute(1, "id", "add-student-control--error-message");
		builder.OpenComponent<InformationState>(2);
		builder.AddComponentParameter(3, "GraphicSVGUrl", _graphicSVGUrl);
		builder.AddComponentParameter(4, "Title", _errorTitle);
		builder.AddComponentParameter(5, "Message", _errorMessage);
		builder.AddComponentParameter(6, "Height", 132);
		builder.CloseComponent();
		builder.CloseElement();
	}

	protected override Task OnParametersSetAsync()
	{
		if(string.IsNullOrEmpty(ErrorCodeString))
		{
			return Task.CompletedTask;
		}

		// Enum.TryParse is case-sensitive here, so "nostudentsmatched" fails and is logged.
		// Numeric text also parses, and a number with no matching member falls to each switch's
		// default arm.
		bool parseSuccess = Enum.TryParse(ErrorCodeString, out ErrorCodes errorCode);

		if(!parseSuccess)
		{
			Logger.LogError("Unable to parse error code {ErrorCodeString}", ErrorCodeString);
			return Task.CompletedTask;
		}

		_errorCode = errorCode;

		// NoStudentsMatched gets the no-search-results graphic, and both StudentNotViewable codes
		// share the not-viewable graphic. Every other code, such as AddStudentCannotAssociate,
		// uses the general-error graphic.
		_graphicSVGUrl = _errorCode switch
		{
			ErrorCodes.NoStudentsMatched => "https://cdn.forge.tylertech.com/v1/images/spot-hero/no-search-results-spot-hero.svg",
			ErrorCodes.StudentNotViewable2 => "https://cdn.forge.tylertech.com/v1/images/spot-hero/not-viewable-spot-hero.svg",
			ErrorCodes.StudentNotViewable3 => "https://cdn.forge.tylertech.com/v1/images/spot-hero/not-viewable-spot-hero.svg",
			_ => "https://cdn.forge.tylertech.com/v1/images/spot-hero/general-error-spot-hero.svg",
		};

		// LocalizedString converts implicitly to string. StudentAlreadyAssociated1,
		// StudentAlreadyAssociated2, MultipleStudentsMatched3 and StudentAlreadySharedToYou share
		// one title, but each gets a different message below.
		_errorTitle = _errorCode switch
		{
			ErrorCodes.NoStudentsMatched => Loc["NoResultsFoundTitle"],
			ErrorCodes.StudentAlreadyAssociated1 => Loc["StudentAlreadyAssociated"],
			ErrorCodes.StudentAlreadyAssociated2 => Loc["StudentAlreadyAssociated"],
			ErrorCodes.MultipleStudentsMatched3 => Loc["StudentAlreadyAssociated"],
			ErrorCodes.StudentAlreadySharedToYou => Loc["StudentAlreadyAssociated"],
			ErrorCodes.StudentNotViewable2 => Loc["StudentUnavailable"],
			ErrorCodes.StudentNotViewable3 => Loc["StudentUnavailable"],
			_ => Loc["AddStudentUnableToAdd"],
		};

		// Trace for AddStudentCannotAssociate: its title falls to AddStudentUnableToAdd, but its
		// message is its own AddStudentCannotAssociate text. Both AddStudentNoOrgsOrRules codes
		// share one message.
		_errorMessage = _errorCode switch
		{
			ErrorCodes.StudentAlreadyAssociated1 => Loc["AddStudentMaxLinkLimitHit"],
			ErrorCodes.StudentAlreadyAssociated2 => Loc["AddStudentMaxAssociationLimit"],
			ErrorCodes.MultipleStudentsMatched3 => Loc["AddStudentAlreadyAssociatedToUser"],
			ErrorCodes.AddStudentNoRulesProvided => Loc["AddStudentNoRulesProvided"],
			ErrorCodes.AddStudentNotAllRulesHaveAnswer => Loc["AddStudentNotAllRulesHaveAnswer"],
			ErrorCodes.AddStudentNoStudentUniqueIdProvided => Loc["AddStudentNoStudentUniqueIdProvided"],
			ErrorCodes.NoStudentsMatched => Loc["AddStudentNoMatch"],
			ErrorCodes.AddStudentMoreThanOneStudentFound => Loc["AddStudentMoreThanOneStudentFound"],
			ErrorCodes.AddStudentCannotAssociate => Loc["AddStudentCannotAssociate"],
			ErrorCodes.AddStudentAnswersDontMatchPleaseCheckAnswers => Loc["AddStudentAnswersDontMatchPleaseCheckAnswers"],
			ErrorCodes.StudentAlreadySharedToYou => Loc["AddStudentAlreadySharedToYou"],
			ErrorCodes.AddStudentNoOrgsOrRules2 => Loc["AddStudentNoOrgsOrRules"],
			ErrorCodes.AddStudentNoOrgsOrRules => Loc["AddStudentNoOrgsOrRules"],
			ErrorCodes.StudentNotViewable2 => Loc["StudentFoundInactive"],
			ErrorCodes.StudentNotViewable3 => Loc["StudentFoundDifferentTerm"],
			_ => Loc["AddStudentUnableToAddMessage"],
		};

		// Only a successful parse reaches the base call, and the early returns complete directly.
		// In every case the component re-renders afterwards with whatever the fields then hold.
		return base.OnParametersSetAsync();
	}
}
