/*
 * Builds the landing page's block of three feature articles, each pairing a localized heading and
 * paragraph with a decorative image. BuildRenderTree lays out the articles and fills each one with
 * a RenderFragment from ArticleDescription and a raw HTML snippet from ArticleImage. The text and
 * image sides alternate order, so the middle article shows its image first.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;
using GalroRix.Resources;

namespace GalroRix.Shared.Components.LandingComponents;


[Authorize]
public class LandingFeatureArticles : ComponentBase
{
    [Inject]
    private IStringLocalizer<AppStrings> Loc { get; set; } = null!;

    /// <summary>
    /// Sequence numbers stay literal constants so Blazor's diff can match frames between renders.
    /// The nested fragments restart at 0 because each one forms its own region.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "get-started--feature-articles");

        builder.OpenElement(2, "article");
        builder.AddAttribute(3, "id", "feature-articles--real-time-tracking");
        builder.AddContent(4, ArticleDescription("LandingFeatArticlesKnowMoreWorryLess", "LandingFeatArticlesKnowMoreWorryLessDesc"));
        builder.AddMarkupContent(5, ArticleImage("images/landing/school_bus_kids.svg", "school bus kids"));
        builder.CloseElement();

        builder.OpenElement(6, "article");
        builder.AddAttribute(7, "id", "feature-articles--your-school-connected");
        builder.AddMarkupContent(8, ArticleImage("images/landing/school_connected.svg", "school connected"));
        builder.AddContent(9, ArticleDescription("LandingFeatArticlesYourSchoolConnected", "LandingFeatArticlesYourSchoolConnectedDesc"));
        builder.CloseElement();

        builder.OpenElement(10, "article");
        builder.AddContent(11, ArticleDescription("LandingFeatArticlesForms", "LandingFeatArticlesStudentFormsDesc"));
        builder.AddMarkupContent(12, ArticleImage("images/landing/form_fillout.svg", "Notifications"));
        builder.CloseElement();

        builder.CloseElement();
    }

    /// <summary>
    /// Returns a deferred fragment, so Loc is read when Blazor renders it rather than when it is
    /// created. The text therefore follows the culture in effect at render time.
    /// </summary>
    private RenderFragment ArticleDescription(string titleKey, string descriptionKey) => builder =>
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "article-desc");
        builder.OpenElement(2, "h2");
        builder.AddContent(3, Loc[titleKey]);
        builder.CloseElement();
        builder.OpenElement(4, "p");
        builder.AddContent(5, Loc[descriptionKey]);
        builder.CloseElement();
        builder.CloseElement();
    };

    /// <summary>
    /// The source and alt values are spliced into HTML without encoding and rendered through
    /// AddMarkupContent. Only fixed literals without quotes or angle brackets belong here.
    /// </summary>
    private static string ArticleImage(string source, string alt)
        => $"<div class=\"article-img floating\"><img src=\"{source}\" alt=\"{alt}\"></div>";
}
