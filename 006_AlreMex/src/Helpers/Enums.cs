/*
 * Declares option enums whose members each carry a Description string; components pass them to
 * EnumHelper.ToDescString when writing attributes. Every string is the member name in lower case
 * with hyphens between words, so InfoPrimary carries "info-primary", and within any one enum the
 * strings are distinct. Members have no explicit numbers, so each is numbered by position from 0,
 * and reordering changes which member an uninitialized field or parameter holds.
 */
using System;

namespace AlreMex
{
    /// <summary>
    /// None is member 0, so RenriraViewSwitcher's AnimationType parameter is None until a caller
    /// sets it.
    /// </summary>
    public enum AnimationType
    {
        /// <summary>
        /// Description resolves to System.ComponentModel.DescriptionAttribute through the global
        /// using directive, not through this file's using of System.
        /// </summary>
        [Description("none")]
        None,
        [Description("slide")]
        Slide,
        [Description("fade")]
        Fade,
    }

    public enum AutoCompleteMode
    {
        [Description("default")]
        Default,
        [Description("stateless")]
        Stateless,
    }
    
    public enum BackdropAppearance
    {
        [Description("light")]
        Light,
        [Description("dark")]
        Dark,
    }

    /// <summary>
    /// None comes first, so a zero-valued BannerTheme carries "none".
    /// </summary>
    public enum BannerTheme
    {
        [Description("none")]
        None,
        [Description("danger")]
        Danger,
        [Description("warning")]
        Warning,
        [Description("success")]
        Success,
        [Description("info-primary")]
        InfoPrimary,
        [Description("info-secondary")]
        InfoSecondary,
        [Description("alert-general")]
        AlertGeneral,
    }

    public enum ButtonType
    {
        [Description("raised")]
        Raised,
        [Description("unelevated")]
        Unelevated,
        [Description("outlined")]
        Outlined,
        [Description("dense")]
        Dense,
        [Description("primary")]
        Primary,
        [Description("text")]
        Text,
        [Description("flat")]
        Flat,
        [Description("full")]
        Full,
        [Description("filled")]
        Filled,
        [Description("filled-tonal")]
        FilledTonal,
        [Description("tonal")]
        Tonal,
        [Description("tertiary")]
        Tertiary,
        [Description("standard")]
        Standard,
        [Description("danger")]
        Danger,
    }

    public enum ChipType
    {
        [Description("choice")]
        Choice,
        [Description("filter")]
        Filter,
        [Description("action")]
        Action,
        [Description("input")]
        Input,
    }

    public enum DialogPositionType
    {
        [Description("absolute")]
        Absolute,
        [Description("relative")]
        Relative,
        [Description("default")]
        Default,
    }

    public enum Direction
    {
        [Description("row")]
        Row,
        [Description("column")]
        Column,
        [Description("next")]
        Next,
        [Description("normal-direction")]
        NormalDirection,
    }

    public enum DrawerDirection
    {
        [Description("left")]
        Left,
        [Description("right")]
        Right,
    }

    /// <summary>
    /// Permanent is 0, so an unset DrawerType is Permanent.
    /// </summary>
    public enum DrawerType
    {
        [Description("permanent")]
        Permanent,
        [Description("dismissable")]
        Dismissable,
        [Description("modal")]
        Modal,
        [Description("mini")]
        Mini,
        [Description("mini-hover")]
        MiniHover,
        [Description("inline")]
        Inline,
        [Description("overlay")]
        Overlay,
    }

    public enum FabTheme
    {
        [Description("info")]
        Info,
        [Description("danger")]
        Danger,
        [Description("warning")]
        Warning,
        [Description("success")]
        Success,
        [Description("primary")]
        Primary,
        [Description("secondary")]
        Secondary,
    }
    
    /// <summary>
    /// Keeps "warning" and "warn", and "info" and "info-primary", as separate members with separate
    /// strings.
    /// </summary>
    public enum InlineMessageTheme
    {
        [Description("danger")]
        Danger,
        [Description("warning")]
        Warning,
        [Description("success")]
        Success,
        [Description("info-primary")]
        InfoPrimary,
        [Description("info-secondary")]
        InfoSecondary,
        [Description("info")]
        Info,
        [Description("neutral")]
        Neutral,
        [Description("default")]
        Default,
        [Description("warn")]
        Warn,
    }

    public enum LabelValueAlignment
    {
        [Description("left")]
        Left,
        [Description("center")]
        Center,
        [Description("right")]
        Right,
    }

    public enum LabelValueDensity
    {
        [Description("default")]
        Default,
        [Description("roomy")]
        Roomy,
        [Description("dense")]
        Dense,
    }

    public enum Orientation
    {
        [Description("horizontal")]
        Horizontal,
        [Description("vertical")]
        Vertical,
    }

    /// <summary>
    /// Fourteen placements; side-first names such as LeftTop and corner names such as TopLeft carry
    /// different strings, "left-top" and "top-left".
    /// </summary>
    public enum PopupPlacement
    {
        [Description("top")]
        Top,
        [Description("bottom")]
        Bottom,
        [Description("left")]
        Left,
        [Description("right")]
        Right,
        [Description("top-left")]
        TopLeft,
        [Description("top-right")]
        TopRight,
        [Description("bottom-left")]
        BottomLeft,
        [Description("bottom-right")]
        BottomRight,
        [Description("left-top")]
        LeftTop,
        [Description("left-bottom")]
        LeftBottom,
        [Description("right-top")]
        RightTop,
        [Description("right-bottom")]
        RightBottom,
        [Description("below-start")]
        BelowStart,
        [Description("bottom-center")]
        BottomCenter,
    }

    public enum ProgressSpinnerMode
    {
        [Description("determinate")]
        Determinate,
        [Description("indeterminate")]
        Indeterminate,
    }

    /// <summary>
    /// Shares most strings with TextFieldDensityType, but positions differ: Default is 0 here and 1
    /// there, Roomy 1 here and 0 there, so converting between them by number swaps those two.
    /// </summary>
    public enum SelectDensityType
    {
        [Description("default")]
        Default,
        [Description("roomy")]
        Roomy,
        [Description("dense")]
        Dense,
        [Description("compact")]
        Compact,
        [Description("ultra-compact")]
        UltraCompact,
        [Description("standard")]
        Standard,
        [Description("regular")]
        Regular,
    }

    /// <summary>
    /// Auto is 0 here, while Always is 0 in TextFieldFloatLabelType.
    /// </summary>
    public enum SelectFloatLabelType
    {
        [Description("auto")]
        Auto,
        [Description("always")]
        Always,
    }

    public enum StepperLayoutAlign
    {
        [Description("left")]
        Left,
        [Description("center")]
        Center,
        [Description("right")]
        Right,
    }

    public enum StepperLayoutMode
    {
        [Description("fixed")]
        Fixed,
        [Description("stretched")]
        Stretched,
        [Description("clustered")]
        Clustered,
        [Description("condense")]
        Condense,
        [Description("standard")]
        Standard,
    }

    public enum TabBarLayoutAlign
    {
        [Description("start")]
        Start,
        [Description("center")]
        Center,
        [Description("end")]
        End
    }

    public enum TabLayoutMode
    {
        [Description("fixed")]
        Fixed,
        [Description("clustered")]
        Clustered,
    }

    /// <summary>
    /// Uses "error" where the other theme enums use "danger".
    /// </summary>
    public enum Theme
    {
        [Description("success")]
        Success,
        [Description("warning")]
        Warning,
        [Description("info")]
        Info,
        [Description("error")]
        Error,
        [Description("secondary")]
        Secondary,
        [Description("accent")]
        Accent,
    }
    /// <summary>
    /// Roomy is 0, so default(TextFieldDensityType) is Roomy; RenriraTextField initializes Density
    /// to Default, so its density doesn't depend on this order.
    /// </summary>
    public enum TextFieldDensityType
    {
        [Description("roomy")]
        Roomy,
        [Description("default")]
        Default,
        [Description("dense")]
        Dense,
        [Description("compact")]
        Compact,
        [Description("ultra-compact")]
        UltraCompact,
        [Description("standard")]
        Standard,
        [Description("regular")]
        Regular,
        /// <summary>
        /// The member name itself is lower case, so callers write TextFieldDensityType.loose.
        /// </summary>
        [Description("loose")]
        loose,
    }

    /// <summary>
    /// RenriraTextField sets FloatLabelType to Auto explicitly, overriding the zero member Always.
    /// </summary>
    public enum TextFieldFloatLabelType
    {
        [Description("always")]
        Always,
        [Description("auto")]
        Auto,
    }
}
