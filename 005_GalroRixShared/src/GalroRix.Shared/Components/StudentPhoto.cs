/*
 * Renders a student's picture block followed by first-name and last-name labels, all taken from
 * the Student parameter. When Student.Photo is null or empty, a renrira-avatar element built from
 * the full name takes the image's place. Otherwise an img element is emitted with the photo as its
 * source and the first name as its alt text. The markup is written directly through
 * RenderTreeBuilder, so each OpenElement must be closed in matching order.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using GalroRix.Models;

namespace GalroRix.Shared.Components;

[Authorize]
public class StudentPhoto: ComponentBase
{
    /// <summary>
    /// BuildRenderTree reads this without a null check, so a parent must always supply it.
    /// </summary>
    [Parameter, EditorRequired]
    public required MyRideStudent Student { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "id", "studentphoto--container");
        builder.AddAttribute(2, "b-1655ytaklk");

        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "b-1655ytaklk");
        // Each branch has its own sequence numbers, 5–9 for the image and 10–15 for the avatar.
        // This lets the renderer's diff tell the two apart when Photo switches between empty and
        // set.
        if (!string.IsNullOrEmpty(Student.Photo))
        {
            builder.OpenElement(5, "img");
            builder.AddAttribute(6, "class", "studentphoto-img");
            builder.AddAttribute(7, "src", Student.Photo);
            builder.AddAttribute(8, "alt", Student.FirstName);
            builder.AddAttribute(9, "b-1655ytaklk");
            builder.CloseElement();
        }
        else
        {
            builder.OpenElement(10, "renrira-avatar");
            builder.AddAttribute(11, "class", "studentcard-avatar");
            // C# string concatenation treats null as empty, so FirstName "Ana" with a null
            // LastName gives the avatar the text "Ana ".
            builder.AddAttribute(12, "text", Student.FirstName + " " + Student.LastName);
            builder.AddAttribute(13, "letter-count", "2");
            builder.AddAttribute(14, "auto-color");
            builder.AddAttribute(15, "b-1655ytaklk");
            builder.CloseElement();
        }
        builder.CloseElement();

        builder.AddMarkupContent(16, "\n    ");

        builder.OpenElement(17, "div");
        builder.AddAttribute(18, "id", "studentphoto--name-container");
        builder.AddAttribute(19, "b-1655ytaklk");

        builder.OpenElement(20, "div");
        builder.AddAttribute(21, "class", "studentcard-firstname-lbl tyl-typography tyl-typography--headline4");
        builder.AddAttribute(22, "b-1655ytaklk");
        builder.AddContent(23, Student.FirstName);
        builder.CloseElement();

        builder.AddMarkupContent(24, "\n        ");

        builder.OpenElement(25, "div");
        builder.AddAttribute(26, "class", "studentcard-lastname-lbl tyl-typography tyl-typography--headline4");
        builder.AddAttribute(27, "b-1655ytaklk");
        builder.AddContent(28, Student.LastName);
        builder.CloseElement();

        builder.CloseElement();
        builder.CloseElement();
    }
}
