using GalroRix.Shared.Enums;
using GalroRix.Shared.Extensions;

namespace GalroRix.Tests;

// The rules a form's JSON is read by (FormsExtensions, RolesConverter).
public class FormRulesTests
{
    [Theory] // the form builder's type names, as FormControlType declares them
    [InlineData("checkbox-group", FormControlType.CheckboxGroup)] // read by its kebab-case name
    [InlineData("textarea", FormControlType.TextArea)]            // not kebab-case ("text-area"): read by the member's own name
    public void CreateFormControlsFromJson_ReadsEachControlType(string type, FormControlType expected)
    {
        // Only the type string varies; the other fields are the minimum for one control.
        var controls = $$"""[{"type":"{{type}}","label":"Q","name":"q","required":true}]""".CreateFormControlsFromJson();

        Assert.Equal(expected, Assert.Single(controls).Type);
    }

    [Theory]
    [InlineData("not json")]
    public void CreateFormControlsFromJson_BadJsonGivesNoControls(string json)
    {
        // Text that is not JSON is expected to give an empty list, not an exception.
        Assert.Empty(json.CreateFormControlsFromJson());
    }

    [Theory] // the builder writes roles as one comma-separated string, the API as a list
    [InlineData(""" "parent, guardian" """)]
    [InlineData("""["parent","guardian"]""")]
    public void CreateFormControlsFromJson_ReadsRolesEitherWay(string roles)
    {
        var control = $$"""[{"type":"text","label":"Q","roleAccess":{{roles}}}]""".CreateFormControlsFromJson().Single();

        // Both forms must give the same two roles, with the space after the comma trimmed.
        Assert.Equal(["parent", "guardian"], control.RoleAccess);
    }
}
