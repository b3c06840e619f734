using System.Text.Json;
using GalroRix.Models;

namespace GalroRix.Tests;

public class ModelsTests
{
    [Fact]
    public void JsonContext_ReadsTheApisStudentsWhateverTheCase()
    {
        const string json = """[{"StudentId":7,"firstName":"Ann","LASTNAME":"Lee","runInfo":[{"runName":"AM 12"}]}]""";

        var students = JsonSerializer.Deserialize(json, GalroRixJsonContext.Default.ListMyRideStudent)!;

        Assert.Equal(7, students[0].StudentId);
        Assert.Equal("Ann Lee", students[0].FullName);
        Assert.Equal("AM 12", students[0].RunInfo[0].RunName);
    }

    [Fact]
    public void JsonContext_LeavesNullsOutWhenWriting()
    {
        var json = JsonSerializer.Serialize(new MyRideStudent { StudentId = 3 }, GalroRixJsonContext.Default.MyRideStudent);

        Assert.DoesNotContain("firstName", json, StringComparison.OrdinalIgnoreCase);
        Assert.Contains("\"StudentId\":3", json);
    }
}
