using System.Collections.Generic;
using System.IO;
using UniRx;
using Xunit;

public class JsonFileTests
{
    static string NewDirectory()
    {
        var dir = Path.Combine(Path.GetTempPath(), "game-tests", Path.GetRandomFileName());
        Directory.CreateDirectory(dir);
        return dir;
    }

    [Fact]
    public void SavesWithBackupAndFallsBackToItWhenTheFileIsUnreadable()
    {
        var path = Path.Combine(NewDirectory(), "data.json");
        var file = new JsonFile(path, () => new Dictionary<string, object> { { "gold", "1" } }, Scheduler.Immediate);
        Assert.True(file.IsLoaded.Value);
        file.Save();
        ((Dictionary<string, object>)file.Root)["gold"] = "2";
        file.Save();
        Assert.Contains("\"1\"", File.ReadAllText(path.Replace("data.json", "data_backup.json")));

        File.WriteAllText(path, "{ not json");
        var reloaded = new JsonFile(path, () => new Dictionary<string, object>(), Scheduler.Immediate);
        Assert.Equal("1", ((Dictionary<string, object>)reloaded.Root)["gold"]);
    }
}
