/*
 * Renders one input control for an association rule, chosen by the rule's EntityAttributeTypeId:
 * an option select, a date picker, a checkbox, or a text field or text area with type-specific
 * HTML attributes, helper text and max length. User edits are written straight back into the Rule
 * instance the parent passed in, as Answer or CheckBoxAnswer, so the parent reads results from
 * that same object. Select changes are instead forwarded to the parent's RuleOptionChanged
 * callback. When the display name is longer than 15 characters, an info message with the step
 * number and name is shown above the control.
 */
using System.Globalization;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using AlreMex;
using AlreMex.Components;
using Microsoft.Extensions.Localization;
using GalroRix.Resources;
using GalroRix.Models;
using GalroRix.Shared.Extensions;

namespace GalroRix.Shared.Components
{
    [Authorize]
    public class AssociationRuleInput : ComponentBase
    {
        [Inject] 
        IStringLocalizer<AppStrings> Loc { get; set; } = default!;

        /// <summary>
        /// Declared required and EditorRequired; BuildRenderTree dereferences Rule with no null
        /// check.
        /// </summary>
        [Parameter, EditorRequired]
        public required AssociationRule Rule { get; set; }

        [Parameter]
        public Option<int> RuleOption { get; set; }

        [Parameter]
        public EventCallback<SelectValueEventArgs<int>> RuleOptionChanged { get; set; }

        /// <summary>
        /// Forwards the select event to the parent first, then queues a rerender. This component
        /// never stores the chosen value itself; Rule.SelectedLookupItem is only read, as the
        /// select's default.
        /// </summary>
        async void RuleOptionCallback(SelectValueEventArgs<int> args)
        {
            await RuleOptionChanged.InvokeAsync(args);
            await InvokeAsync(StateHasChanged);

        }

        List<Option<int>> RuleOptions = new List<Option<int>>();

        /// <summary>
        /// Builds select options from rule.Options: a null list gives an empty list, and entries
        /// with a null Id are skipped. For example, {Id 3, "Yes"} and {Id null, "Maybe"} yield a
        /// single option with value 3 and label "Yes".
        /// </summary>
        List<Option<int>> GetRuleOptions(AssociationRule rule)
        {
            var Options = new List<Option<int>>();
            if (rule.Options == null)
            {
                return Options;
            }

            foreach (var opt in rule.Options)
            {
                if (opt.Id != null)
                {
                    Options.Add(new Option<int> { Value = opt.Id.Value, Label = opt.Value });
                }
            }

            return Options;
        }

        internal void DateStringChanged(string dateString)
        {
            // The picker's string goes through FormatDate before it is stored, and the queued
            // rerender passes the stored value back to the picker as DateString.
            Rule.Answer = dateString.FormatDate();
            InvokeAsync(StateHasChanged);
        }
        
        /// <summary>
        /// Only the email, telephone and date types produce helper text; a null id or any other
        /// type returns an empty string. Only the telephone hint is localized, the other two are
        /// fixed format hints.
        /// </summary>
        private string GetHelperText(int? EntityAttributeType)
        {
            string HelperText = string.Empty;
            if (EntityAttributeType is int attributeType)
            {
                switch (attributeType)
                {
                    case (int)MyRideLookup.EntityAttributeType.Email:
                        HelperText = "name@domain.tld";
                        break;
                    case (int)MyRideLookup.EntityAttributeType.Telephone:
                        HelperText = Loc["HelperTextTelephone"];
                        break;
                    case (int)MyRideLookup.EntityAttributeType.Date:
                        HelperText = "MM/DD/YYYY";
                        break;
                    default:
                        HelperText = string.Empty;
                        break;
                }
            }

            return HelperText;
        }

        /// <summary>
        /// The comparison below is strictly greater than, so a 16-character display name shows the
        /// banner and a 15-character one does not.
        /// </summary>
        int MAX_CHARACTER_LENGTH_STEP_DISPLAY = 15;
        
        /// <summary>
        /// Each call builds a new dictionary, so no two controls share one mutable attribute set.
        /// These defaults, with autofocus, are used by the select, the text area and the fallback
        /// text field.
        /// </summary>
        Dictionary<string, object?> GetDefaultAttributes()
        {
            return new Dictionary<string, object?> { { "autocomplete","off" }, { "autofocus","true"} };
        }
        
        Dictionary<string, object?> GetEmailAttributes()
        {
            return new Dictionary<string, object?> { { "inputmode","email" }, { "type","email"}, { "autocomplete","off" } };
        }
        
        Dictionary<string, object?> GetTelephoneAttributes()
        {
            return new Dictionary<string, object?> { { "type","tel" }, { "autocomplete","off" } };
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // A null DisplayName makes the lifted comparison false, so no banner is drawn.
            if (Rule.DisplayName?.Length > MAX_CHARACTER_LENGTH_STEP_DISPLAY)
            {
                builder.OpenElement(0, "div");
                builder.AddAttribute(1, "class", "association-rule-display--long-disp-name-container");
                builder.OpenComponent<RenriraInlineMessage>(2);
                builder.AddComponentParameter(3, "Theme", InlineMessageTheme.InfoSecondary);
                // The fragment numbers its own content from 5. With Sequence 2 and DisplayName
                // "Preferred pickup location" (25 characters), the text is the localized step word
                // followed by "2: Preferred pickup location".
                builder.AddComponentParameter(4, "ChildContent", (RenderFragment)(content =>
                    content.AddContent(5, $"{Loc["Step"]} {Rule.Sequence}: {Rule.DisplayName}")));
                builder.CloseComponent();
                builder.CloseElement();
            }

            // One callback shared by every text-field branch; it stores the raw text in
            // Rule.Answer with no formatting, unlike the date path. Because it is created with
            // this component as receiver, the component rerenders after it runs.
            var answerChanged = EventCallback.Factory.Create<string>(this, new Action<string>(value => Rule.Answer = value));

            // Cases mix literal ids and enum values; any id that matches none of them, including
            // null, falls to the default text field.
            switch (Rule.EntityAttributeTypeId)
            {
                case 5:
                    builder.OpenComponent<RenriraSelect<int>>(6);
                    builder.AddComponentParameter(7, "ValueSelected",
                        EventCallback.Factory.Create<SelectValueEventArgs<int>>(this, new Action<SelectValueEventArgs<int>>(RuleOptionCallback)));
                    builder.AddComponentParameter(8, "Density", SelectDensityType.Roomy);
                    builder.AddComponentParameter(9, "Options", GetRuleOptions(Rule));
                    builder.AddComponentParameter(10, "Label", Rule.DisplayName);
                    // With no selected item the select starts at 0.
                    builder.AddComponentParameter(11, "DefaultValue", Rule.SelectedLookupItem?.Id ?? 0);
                    builder.AddComponentParameter(12, "Attributes", GetDefaultAttributes());
                    builder.CloseComponent();
                    break;

                case (int)MyRideLookup.EntityAttributeType.Date:
                    builder.OpenComponent<RenriraDatePicker>(13);
                    builder.AddComponentParameter(14, "DateStringChanged",
                        EventCallback.Factory.Create<string>(this, new Action<string>(DateStringChanged)));
                    builder.AddComponentParameter(15, "HelperText", GetHelperText(Rule.EntityAttributeTypeId));
                    // default(TextFieldDensityType) passes the enum's zero value.
                    builder.AddComponentParameter(16, "Density", default(TextFieldDensityType));
                    builder.AddComponentParameter(17, "Label", Rule.DisplayName);
                    builder.AddComponentParameter(18, "DateSelectOnly", true);
                    // DefaultThreadCurrentUICulture is null unless it was set for the process, in
                    // which case the picker receives null.
                    builder.AddComponentParameter(19, "Culture", CultureInfo.DefaultThreadCurrentUICulture);
                    // Sequence 62, and 63 in the checkbox branch, sit outside the otherwise
                    // ascending run; numbers only need to be unique and fixed per call site, so
                    // new ones should start at 64.
                    builder.AddComponentParameter(62, "DateString", Rule.Answer);
                    builder.CloseComponent();
                    break;

                case 4:
                    builder.OpenComponent<RenriraCheckbox>(20);
                    builder.AddComponentParameter(21, "Label", Rule.DisplayName);
                    // The checkbox reads and writes CheckBoxAnswer, not Answer.
                    builder.AddComponentParameter(22, "Checked", Rule.CheckBoxAnswer);
                    builder.AddComponentParameter(63, "CheckedChanged",
                        EventCallback.Factory.Create<bool>(this, new Action<bool>(value => Rule.CheckBoxAnswer = value)));
                    builder.CloseComponent();
                    break;

                case (int)MyRideLookup.EntityAttributeType.Email:
                    builder.OpenComponent<RenriraTextField>(23);
                    builder.AddComponentParameter(24, "Density", default(TextFieldDensityType));
                    builder.AddComponentParameter(25, "Label", Rule.DisplayName);
                    builder.AddComponentParameter(26, "Attributes", GetEmailAttributes());
                    // Rule.MaxLength is passed through as given.
                    builder.AddComponentParameter(27, "MaxLength", Rule.MaxLength);
                    builder.AddComponentParameter(28, "HelperText", GetHelperText(Rule.EntityAttributeTypeId));
                    builder.AddComponentParameter(29, "text", Rule.Answer);
                    builder.AddComponentParameter(30, "textChanged", answerChanged);
                    builder.CloseComponent();
                    break;

                case 7:
                    builder.OpenComponent<RenriraTextField>(31);
                    builder.AddComponentParameter(32, "Density", default(TextFieldDensityType));
                    builder.AddComponentParameter(33, "Label", Rule.DisplayName);
                    // Type id 7 uses the email attribute set, and unlike the email branch passes
                    // no MaxLength.
                    builder.AddComponentParameter(34, "Attributes", GetEmailAttributes());
                    builder.AddComponentParameter(35, "HelperText", GetHelperText(Rule.EntityAttributeTypeId));
                    builder.AddComponentParameter(36, "text", Rule.Answer);
                    builder.AddComponentParameter(37, "textChanged", answerChanged);
                    builder.CloseComponent();
                    break;

                case (int)MyRideLookup.EntityAttributeType.Telephone:
                    builder.OpenComponent<RenriraTextField>(38);
                    builder.AddComponentParameter(39, "Density", default(TextFieldDensityType));
                    builder.AddComponentParameter(40, "Label", Rule.DisplayName);
                    builder.AddComponentParameter(41, "Attributes", GetTelephoneAttributes());
                    builder.AddComponentParameter(42, "MaxLength", Rule.MaxLength);
                    builder.AddComponentParameter(43, "HelperText", GetHelperText(Rule.EntityAttributeTypeId));
                    builder.AddComponentParameter(44, "text", Rule.Answer);
                    builder.AddComponentParameter(45, "textChanged", answerChanged);
                    builder.CloseComponent();
                    break;

                case 8:
                    builder.OpenComponent<RenriraTextField>(46);
                    builder.AddComponentParameter(47, "Density", default(TextFieldDensityType));
                    builder.AddComponentParameter(48, "Label", Rule.DisplayName);
                    builder.AddComponentParameter(49, "Attributes", GetDefaultAttributes());
                    // IsTextArea renders a multi-line field; no MaxLength is passed for this type.
                    builder.AddComponentParameter(50, "IsTextArea", true);
                    builder.AddComponentParameter(51, "HelperText", GetHelperText(Rule.EntityAttributeTypeId));
                    builder.AddComponentParameter(52, "text", Rule.Answer);
                    builder.AddComponentParameter(53, "textChanged", answerChanged);
                    builder.CloseComponent();
                    break;

                default:
                    // The fallback gets the default attributes with autofocus, the rule's
                    // MaxLength and, by the helper-text rules, an empty hint.
                    builder.OpenComponent<RenriraTextField>(54);
                    builder.AddComponentParameter(55, "Density", default(TextFieldDensityType));
                    builder.AddComponentParameter(56, "Label", Rule.DisplayName);
                    builder.AddComponentParameter(57, "Attributes", GetDefaultAttributes());
                    builder.AddComponentParameter(58, "MaxLength", Rule.MaxLength);
                    builder.AddComponentParameter(59, "HelperText", GetHelperText(Rule.EntityAttributeTypeId));
                    builder.AddComponentParameter(60, "text", Rule.Answer);
                    builder.AddComponentParameter(61, "textChanged", answerChanged);
                    builder.CloseComponent();
                    break;
            }
        }
    }
}
