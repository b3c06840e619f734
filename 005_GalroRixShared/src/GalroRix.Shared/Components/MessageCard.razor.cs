/*
 * Renders one Message as an outlined card whose header depends on the message's direction: push
 * notifications get a fixed localized title and a district-alert badge, and every other message
 * shows its category name with an email badge. Both headers add a sent-today badge when the UTC
 * add date falls on the current local day of the injected TimeProvider, plus a badge with the
 * local timestamp, formatted differently in each branch. The body puts the message content into a
 * paragraph as markup.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;
using GalroRix.Models;
using GalroRix.Resources;
using System.Globalization;
using AlreMex;
using AlreMex.Components;

namespace GalroRix.Shared.Components;

[Authorize]
public class MessageCard : ComponentBase
{
    /// <summary>
    /// This is compared with Message.PortalMsgDirection by exact, case-sensitive string equality,
    /// and any other value, including null, takes the email header.
    /// </summary>
    private const string PORTAL_MSG_DIRECTION_PUSH_NOTIFICATION = "PushNotification";

    [Parameter]
    public Message Message { get; set; } = default!;

    [Inject]
    private TimeProvider TimeProvider { get; set; } = default!;

    [Inject]
    private IStringLocalizer<AppStrings> Loc { get; set; } = default!;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // A missing Message renders nothing at all, not an empty card.
        if (Message == null)
        {
            return;
        }

        builder.OpenComponent<RenriraCard>(0);
        builder.AddComponentParameter(1, "Outlined", true);
        builder.AddComponentParameter(2, "Class", "message-card");
        builder.AddAttribute(3, "HeaderContent", (RenderFragment)(header =>
        {
            // The two header branches use separate sequence ranges, 4–23 and 24–43, so the
            // renderer treats them as different content if a message's direction changes; the
            // return at the end of this branch keeps the email header from also rendering.
            if (Message.PortalMsgDirection == PORTAL_MSG_DIRECTION_PUSH_NOTIFICATION)
            {
                header.OpenElement(4, "div");
                header.AddAttribute(5, "class", "tyl-typography--headline4");
                header.AddAttribute(6, "b-5lnuqx21le");
                header.AddContent(7, (string)Loc["msgcardPushNotification"]);
                header.CloseElement();
                header.AddMarkupContent(8, "\n                ");
                header.OpenElement(9, "div");
                header.AddAttribute(10, "class", "message-card--badges-container");
                header.AddAttribute(11, "b-5lnuqx21le");
                header.OpenComponent<RenriraBadge>(12);
                header.AddComponentParameter(13, "Theme", Theme.Warning);
                header.AddAttribute(14, "ChildContent", (RenderFragment)(badge =>
                {
                    badge.AddContent(15, (string)Loc["msgCardDistrictAlert"]);
                }));
                header.CloseComponent();
                if (Message.AddDate.HasValue)
                {
                    // AddDate is treated as UTC and converted to the TimeProvider's zone before
                    // the dates are compared, and ConvertTimeFromUtc throws if its Kind is Local.
                    // Example: 03:00 UTC in a UTC−5 zone is 22:00 on the previous local day, so
                    // that message gets no sent-today badge.
                    if (TimeZoneInfo.ConvertTimeFromUtc(Message.AddDate.Value, TimeProvider.LocalTimeZone).Date == TimeProvider.GetLocalNow().Date)
                    {
                        header.OpenComponent<RenriraBadge>(16);
                        header.AddComponentParameter(17, "Theme", Theme.Success);
                        header.AddAttribute(18, "ChildContent", (RenderFragment)(badge =>
                        {
                            badge.AddContent(19, (string)Loc["msgcardSentToday"]);
                        }));
                        header.CloseComponent();
                    }
                    header.OpenComponent<RenriraBadge>(20);
                    header.AddComponentParameter(21, "Theme", Theme.Info);
                    header.AddAttribute(22, "ChildContent", (RenderFragment)(badge =>
                    {
                        // Push notifications show the long form given by the current UI culture's
                        // FullDateTimePattern.
                        badge.AddContent(23, TimeZoneInfo.ConvertTimeFromUtc(Message.AddDate.Value, TimeProvider.LocalTimeZone)
                            .ToString(CultureInfo.CurrentUICulture.DateTimeFormat.FullDateTimePattern));
                    }));
                    header.CloseComponent();
                }
                header.CloseElement();
                return;
            }

            header.OpenElement(24, "div");
            header.AddAttribute(25, "class", "tyl-typography--headline4");
            header.AddAttribute(26, "b-5lnuqx21le");
            header.AddContent(27, Message.CategoryName);
            header.CloseElement();
            header.AddMarkupContent(28, "\n                ");
            header.OpenElement(29, "div");
            header.AddAttribute(30, "class", "message-card--badges-container");
            header.AddAttribute(31, "b-5lnuqx21le");
            header.OpenComponent<RenriraBadge>(32);
            header.AddComponentParameter(33, "Theme", Theme.Warning);
            header.AddAttribute(34, "ChildContent", (RenderFragment)(badge =>
            {
                badge.AddContent(35, (string)Loc["msgcardEmail"]);
            }));
            header.CloseComponent();
            if (Message.AddDate.HasValue)
            {
                // This is the same local-day comparison as in the push notification header.
                if (TimeZoneInfo.ConvertTimeFromUtc(Message.AddDate.Value, TimeProvider.LocalTimeZone).Date == TimeProvider.GetLocalNow().Date)
                {
                    header.OpenComponent<RenriraBadge>(36);
                    header.AddComponentParameter(37, "Theme", Theme.Success);
                    header.AddAttribute(38, "ChildContent", (RenderFragment)(badge =>
                    {
                        badge.AddContent(39, (string)Loc["msgcardSentToday"]);
                    }));
                    header.CloseComponent();
                }
                header.OpenComponent<RenriraBadge>(40);
                header.AddComponentParameter(41, "Theme", Theme.Info);
                header.AddAttribute(42, "ChildContent", (RenderFragment)(badge =>
                {
                    // "g" gives the short date and short time of the current culture, which is
                    // briefer than the push branch's full pattern; this branch reads
                    // CurrentCulture, while the push branch reads CurrentUICulture.
                    badge.AddContent(43, TimeZoneInfo.ConvertTimeFromUtc(Message.AddDate.Value, TimeProvider.LocalTimeZone).ToString("g"));
                }));
                header.CloseComponent();
            }
            header.CloseElement();
        }));
        builder.AddAttribute(44, "BodyContent", (RenderFragment)(body =>
        {
            body.OpenElement(45, "p");
            body.AddAttribute(46, "b-5lnuqx21le");
            // Wrapping Content in MarkupString inserts it as raw HTML instead of encoded text, so
            // any tags in the message render as elements.
            body.AddContent(47, new MarkupString(Message.Content));
            body.CloseElement();
        }));
        builder.CloseComponent();
    }
}
