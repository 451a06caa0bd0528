/*
 * Downloads Story/<name>.json in a coroutine and parses it into story; the field keeps its
 * previous value until then, and nothing signals completion.
 */
using System.Collections.Generic;
using System.Collections;
using ObdeNex.AttributeLoader;
using MiniJSON;

public class StoryJson : AttributeLoaderBaseBehaviour
{
    [CurrentComponent]
    private Downloader downloader;

    public Story.Story story;

    public void Load(string name)
    {
        StartCoroutine(_Load(name));
    }

    private IEnumerator _Load(string name)
    {
        yield return downloader.Download("Story", name + ".json");

        var json = (Dictionary<string, object>)Json.Deserialize(downloader.Text);
        story = new Story.Story(json);
    }
}
