/*
 * Lists text field shapes, each tagged with the name written for it.
 */
namespace AlreMex.Utility
{
    public enum TextFieldShapeType
    {
        [Description("default")]
        Default,
    }
}
