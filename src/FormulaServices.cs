using System.Collections.Generic;
using UnityEngine;
using ScottGarland;
using System.IO;
using System.Linq;

public static class FormulaServices
{

    private static Dictionary<string,string[]> lookList;
    
    private static Dictionary<string, Dictionary<string, double>> lookListDouble;

    public static IDictionary<string,string[]> LookList { get { return lookList ?? (lookList = new Dictionary<string, string[]>()); } }

    public static IDictionary<string, Dictionary<string, double>> LookListDouble { get { return lookListDouble ?? (lookListDouble = new Dictionary<string, Dictionary<string, double>>()); } }

    public static BigInteger LookUp(string csvFileName, int x)
    {
        var xString = x.ToString();

        if (!LookList.ContainsKey(csvFileName))
        {
            LookList[csvFileName] = ReadLinesFromStreamingAssets(csvFileName).ToArray();
        }
        string line = LookList[csvFileName].FirstOrDefault(y => y.StartsWith(xString));
        if (line != null) return new BigInteger(line.Split(',')[1]);

        throw new System.InvalidOperationException(
            string.Format("The value for {0} not found.", x)
        );
    }

    public static double LookUpToDouble(string csvFileName, int x)
    {
        var xString = x.ToString();
        if(!LookListDouble.ContainsKey(csvFileName))
        {
            string[] lines = ReadLinesFromStreamingAssets(csvFileName).ToArray();
            LookListDouble[csvFileName] = new Dictionary<string, double>();
            foreach(var line in lines)
            {
                var key = line.Split(',')[0];
                if (!LookListDouble[csvFileName].ContainsKey(key))
                {
                    LookListDouble[csvFileName][key] = double.Parse(line.Split(',')[1]);
                }
            }
        }
        var result = LookListDouble[csvFileName][xString];
        return result;
    }

    public static string LookUpToString(string csvFileName, int x, int num = 1)
    {
        string xString = x.ToString();

        if (!LookList.ContainsKey(csvFileName))
        {
            LookList[csvFileName] = ReadLinesFromStreamingAssets(csvFileName).ToArray();
        }
        string line = LookList[csvFileName].FirstOrDefault(y => y.StartsWith(xString));
        if (line != null) return line.Split(',')[num];

        throw new System.InvalidOperationException(
            string.Format("The value for {0} not found.", x)
        );
    }

    public static string[] LookUpToStringArray(string csvFileName, int x)
    {
        string xString = x.ToString();
        if (!LookList.ContainsKey(csvFileName))
        {
            LookList[csvFileName] = ReadLinesFromStreamingAssets(csvFileName).ToArray();
        }
        string line = LookList[csvFileName].FirstOrDefault(y => y.StartsWith(xString));
        if (line != null) return line.Split(',');
        throw new System.InvalidOperationException(
            string.Format("The value for {0} not found.", x)
        );
    }
    
    public static string[] LookUpToStringArray(string csvFileName, string x)
    {
        string xString = x;
        if (!LookList.ContainsKey(csvFileName))
        {
            LookList[csvFileName] = ReadLinesFromStreamingAssets(csvFileName).ToArray();
        }
        string line = LookList[csvFileName].FirstOrDefault(y => y.StartsWith(xString));
        if (line != null) return line.Split(',');
        throw new System.InvalidOperationException(
            string.Format("The value for {0} not found.", x)
        );
    }

    static IEnumerable<string> ReadLinesFromStreamingAssets(string fileName)
    {
#if !UNITY_EDITOR && UNITY_ANDROID
        // The activity's asset manager opens a path relative to the APK's assets folder.
        using (var unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        using (var activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
        using (var assetManager = activity.Call<AndroidJavaObject>("getAssets"))
        using (var file = assetManager.Call<AndroidJavaObject>("open", fileName))
        using (var inputStreamReader = new AndroidJavaObject(
            "java.io.InputStreamReader", file))
        using (var reader = new AndroidJavaObject(
            "java.io.BufferedReader", inputStreamReader))
        {
            try
            {
                string readLine;
                while ((readLine = reader.Call<string>("readLine")) != null)
                {
                    yield return readLine;
                }
            }
            finally
            {
                reader.Call("close");
                inputStreamReader.Call("close");
                file.Call("close");
            }
        }
#else
        using (var sr = new StreamReader(Application.streamingAssetsPath + "/" + fileName))
        {
            string ret;
            while ((ret = sr.ReadLine()) != null)
            {
                yield return ret;
            }
        }
#endif
    }

}

public class FormulaTest : MonoBehaviour
{

    void Start()
    {
        for (int i = 1; i <= 10; i++)
        {
            Debug.Log(FormulaServices.LookUp("tap_damage.csv", i));
        }
    }
}
