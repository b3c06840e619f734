using System.Text.Json;
using System.Text.Json.Serialization;
using GalroRix.Shared.Enums;
using GalroRix.Shared.Extensions;

namespace GalroRix.Tests;

// The rules a form's JSON is read and written by (FormsExtensions, FormControl, RolesConverter).
public class FormRulesTests
{
    [Theory] // the form builder's type names, as FormControlType declares them
    [InlineData("autocomplete", FormControlType.AutoComplete)]
    [InlineData("button", FormControlType.Button)]
    [InlineData("checkbox-group", FormControlType.CheckboxGroup)]
    [InlineData("date", FormControlType.Date)]
    [InlineData("file", FormControlType.File)]
    [InlineData("header", FormControlType.Header)]
    [InlineData("hidden", FormControlType.Hidden)]
    [InlineData("number", FormControlType.Number)]
    [InlineData("paragraph", FormControlType.Paragraph)]
    [InlineData("radio-group", FormControlType.RadioGroup)]
    [InlineData("select", FormControlType.Select)]
    [InlineData("star-rating", FormControlType.StarRating)]
    [InlineData("text", FormControlType.Text)]
    [InlineData("textarea", FormControlType.TextArea)]
    public void CreateFormControlsFromJson_ReadsEachControlType(string type, FormControlType expected)
    {
        var controls = $$"""[{"type":"{{type}}","label":"Q","name":"q","required":true}]""".CreateFormControlsFromJson();

        Assert.Equal(expected, Assert.Single(controls).Type);
    }

    [Theory]
    [InlineData("not json")]
    [InlineData("""{"type":"text","label":"Q"}""")]
    [InlineData("""[{"type":"text","required":"yes"}]""")]
    public void CreateFormControlsFromJson_BadJsonGivesNoControls(string json)
    {
        Assert.Empty(json.CreateFormControlsFromJson());
    }

    [Theory] // the builder writes roles as one comma-separated string, the API as a list
    [InlineData(""" "parent, guardian" """)]
    [InlineData("""["parent","guardian"]""")]
    public void CreateFormControlsFromJson_ReadsRolesEitherWay(string roles)
    {
        var control = $$"""[{"type":"text","label":"Q","roleAccess":{{roles}}}]""".CreateFormControlsFromJson().Single();

        Assert.Equal(["parent", "guardian"], control.RoleAccess);
    }

    [Fact] // a response is written as FormPageControl writes it: roles as a list, without the page's own state
    public void FormControl_ResponseLeavesOutValidAndOldValue()
    {
        var controls = """[{"type":"text","label":"Q","roleAccess":"parent,guardian","value":"b"}]""".CreateFormControlsFromJson();
        controls.Peek().OldValue = "a";
        controls.Peek().Valid = true;

        var json = JsonSerializer.Serialize(controls.ToList(), new JsonSerializerOptions { Converters = { new JsonStringEnumConverter(JsonNamingPolicy.KebabCaseLower, true) } });

        Assert.Contains("\"roleAccess\":[\"parent\",\"guardian\"]", json);
        Assert.DoesNotContain("Valid", json);
        Assert.DoesNotContain("OldValue", json);
        Assert.Equal("b", json.CreateFormControlsFromJson().Single().Value);
    }
}
