using AlreMex;
using AlreMex.Components;
using Bunit;

namespace GalroRix.Tests;

public class AlreMexTests : BunitContext
{
    [Theory]
    [InlineData(Theme.Error, "error")]
    [InlineData(Theme.Success, "success")]
    public void Badge_HandsTheThemeToTheWebComponentAsItsDescription(Theme theme, string expected)
    {
        var badge = Render<RenriraBadge>(p => p.Add(b => b.Theme, theme));

        Assert.Equal(expected, badge.Find("renrira-badge").GetAttribute("theme"));
    }
}
