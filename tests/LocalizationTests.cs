/*
 * Checks how Localization chooses its language from Application.systemLanguage, how it builds
 * lables, and how it handles duplicate keys in its Resources JSON.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class LocalizationTests
{
    /// <summary>
    /// Both Chinese variants give the Chinese text, and any other language, French here, gives the
    /// English one.
    /// </summary>
    [Theory]
    [InlineData(SystemLanguage.ChineseSimplified, "音效")]
    [InlineData(SystemLanguage.Chinese, "音效")]
    [InlineData(SystemLanguage.English, "Sound")]
    [InlineData(SystemLanguage.French, "Sound")]
    public void SystemLanguageChoosesTheText(SystemLanguage language, string expected)
    {
        Application.systemLanguage = language;
        Assert.Equal(expected, new Localization().GetLable("Audio"));
    }

    [Fact]
    public void LableBreaksLinesTakesValueAndFallsBackToKey()
    {
        Application.systemLanguage = SystemLanguage.English;
        Localization localization = new Localization();
        // The Restore entry comes back with a line break in it.
        Assert.Equal("Restore\nPurchases", localization.GetLable("Restore"));
        // A second argument is put into the text. Rank with 3 gives "Rank: 3", while an unknown
        // key is returned as given, even with an argument.
        Assert.Equal("Rank: 3", localization.GetLable("Rank", "3"));
        Assert.Equal("NoSuchKey", localization.GetLable("NoSuchKey"));
        Assert.Equal("NoSuchKey", localization.GetLable("NoSuchKey", "3"));
    }

    [Fact]
    public void DuplicateKeyIsLoggedAndSkipped()
    {
        // This overwrites the JSON in the build output, which a new Localization then reads. The
        // finally block restores both the file and the console even if an assertion fails.
        string path = Path.Combine(AppContext.BaseDirectory, "Resources", "LocalizationDataJson.json");
        string shipped = File.ReadAllText(path);
        TextWriter console = Console.Out;
        try
        {
            File.WriteAllText(path, "{\"Data\":[{\"Key\":\"A\",\"En\":\"first\",\"Zh\":\"一\"},{\"Key\":\"A\",\"En\":\"second\",\"Zh\":\"二\"}]}");
            StringWriter log = Host.CaptureLog();
            Application.systemLanguage = SystemLanguage.English;
            // The first of two entries with the same key wins, and the second is logged and
            // dropped.
            Assert.Equal("first", new Localization().GetLable("A"));
            Assert.Contains("Localization Same Key : A", log.ToString());
        }
        finally
        {
            Console.SetOut(console);
            File.WriteAllText(path, shipped);
        }
    }
}
