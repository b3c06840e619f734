using System;

namespace AlreMex
{
    public enum AnimationType
    {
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
    }

    public enum Direction
    {
        [Description("row")]
        Row,
        [Description("column")]
        Column,
    }

    public enum DrawerDirection
    {
        [Description("left")]
        Left,
        [Description("right")]
        Right,
    }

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
    }

    public enum ProgressSpinnerMode
    {
        [Description("determinate")]
        Determinate,
        [Description("indetermindate")]
        Indeterminate,
    }

    public enum SelectDensityType
    {
        [Description("default")]
        Default,
        [Description("roomy")]
        Roomy,
        [Description("dense")]
        Dense,
    }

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

    public enum TextFieldDensityType
    {
        [Description("roomy")]
        Roomy,
        [Description("default")]
        Default,
        [Description("dense")]
        Dense,
    }

    public enum TextFieldFloatLabelType
    {
        [Description("always")]
        Always,
        [Description("auto")]
        Auto,
    }
}
