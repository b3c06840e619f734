/*
 * Generates an SVG QR code for a fixed download address with QRCoder, once per component instance,
 * and shows it in a framed box under a localized "scan me" heading with a bobbing arrow.
 * OnInitialized produces the SVG string and BuildRenderTree reads it. The heading and frame appear
 * only when generation produced non-empty markup, while the outer div and the animation style are
 * always emitted.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using GalroRix.Resources;
using GalroRix.Shared.Interfaces;
using QRCoder;

namespace GalroRix.Shared.Components.LandingComponents;


[Authorize]
public class LandingFooterQrCode : ComponentBase
{
    /// <summary>
    /// Defines the 'floating' animation, a 3-second loop that moves an element 5 pixels up and
    /// down. The article images in LandingFeatureArticles use the same class. The animation is
    /// paused for users who ask for reduced motion.
    /// </summary>
    private const string FloatingStyle = """
        <style>
            .floating{
                position: relative;
                animation: float 3s ease-in-out infinite;
            }
            @media (prefers-reduced-motion:reduce) {
            .floating {
                animation-play-state: paused
            }
            }

            @keyframes float {
                0% {
                    transform: translateY(-5px);
                }

                50% {
                    transform: translateY(5px);
                }

                100% {
                    transform: translateY(-5px);
                }
            }
        </style>
        """;

    [Inject]
    private IStringLocalizer<AppStrings> Loc { get; set; } = null!;

    private string? _qrCodeSvg { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        if (!string.IsNullOrEmpty(_qrCodeSvg))
        {
            builder.OpenElement(1, "h3");
            builder.AddAttribute(2, "style", "display:inline-flex; justify-content:center; align-items:center; gap:8px; width:100%;font-weight:400; font-size: 24px; padding: 8px 16px; ");
            builder.AddContent(3, Loc["LandingFooterScanMe"]);
            builder.AddMarkupContent(4, "<i class=\"ixrolia-icons floating\">arrow_downward</i>");
            builder.CloseElement();
            builder.OpenElement(5, "div");
            builder.AddAttribute(6, "style", "background:url('images/landing/qrcode_scan.svg'); background-repeat: no-repeat;height: 300px; width: 300px;");
            builder.OpenElement(7, "div");
            builder.AddAttribute(8, "style", "height:100%;display:flex; justify-content: center; padding-top: 100px;padding-left: 60px;");
            // Cast to MarkupString so the SVG is inserted as HTML instead of appearing as escaped
            // text.
            builder.AddContent(9, (MarkupString)_qrCodeSvg);
            builder.CloseElement();
            builder.CloseElement();
        }
        builder.CloseElement();
        builder.AddMarkupContent(10, FloatingStyle);
    }

    protected override void OnInitialized()
    {
        var url = "https://galrorix.app.example/getapp";
        var qrGenerator = new QRCodeGenerator();
        // Error correction level Q keeps the code readable with roughly a quarter of it damaged or
        // covered.
        var qrCodeData = qrGenerator.CreateQrCode(url, QRCodeGenerator.ECCLevel.Q);
        var qrCode = new SvgQRCode(qrCodeData);
        var qrCodeSvgAttributes = $" role=\"img\" aria-label=\"QR Code\"";
        // Two pixels per module; the overall size grows with the module count that the data length
        // and correction level dictate.
        _qrCodeSvg = qrCode.GetGraphic(2);
        // Offset 4 assumes the SVG text starts with "<svg", which puts role and aria-label inside
        // the opening tag so assistive technology announces the code as one image.
        _qrCodeSvg = _qrCodeSvg?.Insert(4, qrCodeSvgAttributes);
    }
}
