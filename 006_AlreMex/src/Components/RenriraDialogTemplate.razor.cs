/*
 * Renders a dialog layout inside a template element: an optional header with the title, an
 * optional close button, a scrolling body and an optional footer, followed by a style block for
 * the header and body. The combination of Title and ShowCloseButton decides which header markup
 * appears. The close button forwards its click to CloseDialogCallback. Id, style, class and extra
 * attributes from the base class go on the template element, so the dialog is found by Identifier.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace AlreMex.Components
{
    public class RenriraDialogTemplate : RenriraComponentBase
    {
        /// <summary>
        /// Optional title of the dialog
        /// </summary>
        [Parameter] public string Title { get; set; }

        /// <summary>
        /// Content within the body of the dialog
        /// </summary>
        [Parameter] public RenderFragment BodyContent { get; set; }

        /// <summary>
        /// Optional content to place in the footer for the dialog
        /// </summary>
        [Parameter] public RenderFragment FooterContent { get; set; }

        /// <summary>
        /// Optional close button that allows user to close the dialog box.
        /// A close callback and a dialog ID must be provided
        /// </summary>
        [Parameter] public bool ShowCloseButton { get; set; } = false;
        /// <summary>
        /// This is wired to the close button's click, and that button is rendered only when
        /// ShowCloseButton is true.
        /// </summary>
        [Parameter] public EventCallback CloseDialogCallback { get; set; } 

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // The browser does not display a template element's content itself, so this markup
            // stays inert until it is cloned.
            builder.OpenElement(0, "template");
            builder.AddAttribute(1, "id", Identifier);
            builder.AddAttribute(2, "style", Style);
            builder.AddAttribute(3, "class", Class);
            builder.AddMultipleAttributes(4, Attributes);
            builder.AddMarkupContent(5, "\n    ");

            builder.OpenElement(6, "div");
            builder.AddMarkupContent(7, "\n");

            // With a Title and no close button, a header element holds only the title. The three
            // branches below exclude each other, and with neither a Title nor a close button no
            // header markup is rendered.
            if (!string.IsNullOrEmpty(Title) && !ShowCloseButton)
            {
                builder.AddContent(8, "            ");
                builder.OpenElement(9, "header");
                builder.AddAttribute(10, "class", "tyl-dialog__header");
                // A boolean true renders this as a bare attribute on the header.
                builder.AddAttribute(11, "renrira-dialog-move-target", true);
                builder.AddMarkupContent(12, "\n                ");
                builder.OpenElement(13, "h2");
                builder.AddAttribute(14, "class", "tyl-dialog__title tyl-typography");
                builder.AddContent(15, Title);
                builder.CloseElement();
                builder.AddMarkupContent(16, "\n            ");
                builder.CloseElement();
                builder.AddMarkupContent(17, "\n");
            }
            builder.AddMarkupContent(18, "        \n");

            // With a Title and a close button, a div header holds both side by side, laid out by
            // the dialog_header__with_close_button rule as flex with space between and end
            // alignment.
            if (!string.IsNullOrEmpty(Title) && ShowCloseButton)
            {
                builder.AddContent(19, "            ");
                builder.OpenElement(20, "div");
                builder.AddAttribute(21, "class", "tyl-dialog__header dialog_header__with_close_button");
                builder.AddAttribute(22, "renrira-dialog-move-target", true);
                builder.AddMarkupContent(23, "\n                ");
                builder.OpenElement(24, "h2");
                builder.AddAttribute(25, "class", "tyl-dialog__title tyl-typography");
                builder.AddContent(26, Title);
                builder.CloseElement();
                builder.AddMarkupContent(27, "\n                ");
                builder.OpenComponent<RenriraIconButton>(28);
                builder.AddAttribute(29, "Icon", "close");
                // Factory.Create adapts the parameterless CloseDialogCallback to the
                // EventCallback<MouseEventArgs> the icon button expects. This component is the
                // receiver, so it re-renders after the click.
                builder.AddAttribute(30, "OnClickCallback", EventCallback.Factory.Create<MouseEventArgs>(this, CloseDialogCallback));
                builder.AddAttribute(31, "Dense", true);
                // Identifier is appended after a literal "$", so Identifier "confirm" yields
                // "close-icon-button-$confirm".
                builder.AddAttribute(32, "AriaLabel", "close-icon-button-$" + Identifier);
                builder.CloseComponent();
                builder.AddMarkupContent(33, "\n            ");
                builder.CloseElement();
                builder.AddMarkupContent(34, "\n");
            }
            builder.AddMarkupContent(35, "        \n");

            // With no Title but a close button, the button appears alone, with no header wrapper
            // and no move-target attribute.
            if (string.IsNullOrEmpty(Title) && ShowCloseButton)
            {
                builder.AddContent(36, "            ");
                builder.OpenComponent<RenriraIconButton>(37);
                builder.AddAttribute(38, "Icon", "close");
                builder.AddAttribute(39, "OnClickCallback", EventCallback.Factory.Create<MouseEventArgs>(this, CloseDialogCallback));
                builder.AddAttribute(40, "Dense", true);
                builder.AddAttribute(41, "AriaLabel", "close-icon-button-$" + Identifier);
                builder.CloseComponent();
                builder.AddMarkupContent(42, "\n");
            }
            builder.AddMarkupContent(43, "\n        ");

            // The body section is always rendered, even when BodyContent is null. Its dialog_body
            // rule caps the height and scrolls vertically while hiding horizontal overflow.
            builder.OpenElement(44, "section");
            builder.AddAttribute(45, "class", "tyl-dialog__body dialog_body");
            builder.AddMarkupContent(46, "\n            ");
            builder.AddContent(47, BodyContent);
            builder.AddMarkupContent(48, "\n        ");
            builder.CloseElement();
            builder.AddMarkupContent(49, "\n");

            // The footer wrapper is emitted only when FooterContent is set, so an empty footer bar
            // never appears.
            if (FooterContent != null)
            {
                builder.AddContent(50, "            ");
                builder.OpenElement(51, "footer");
                builder.AddAttribute(52, "class", "tyl-dialog__footer");
                builder.AddMarkupContent(53, "\n                ");
                builder.AddContent(54, FooterContent);
                builder.AddMarkupContent(55, "\n            ");
                builder.CloseElement();
                builder.AddMarkupContent(56, "\n");
            }

            builder.AddContent(57, "    ");
            builder.CloseElement();
            builder.AddMarkupContent(58, "\n");
            builder.CloseElement();
            builder.AddMarkupContent(59, "\n");
            // The body's maximum height is the viewport minus 200px, or minus 110px at widths of
            // 600px or less. An 800px-high viewport therefore gives 600px, or 690px on a narrow
            // screen.
            builder.AddMarkupContent(60, "<style>\n    .dialog_header__with_close_button{\n        display: flex;\n        justify-content: space-between;\n        align-items: end;\n    }\n    \n    .dialog_body{\n        max-height: calc(100vh - 200px);\n        overflow-y: auto;\n        overflow-x: hidden;\n    }\n\n    @media  screen and (max-width: 600px){\n        .dialog_body{\n            max-height: calc(100vh - 110px);\n        }\n    }\n</style>");
        }
    }
}
