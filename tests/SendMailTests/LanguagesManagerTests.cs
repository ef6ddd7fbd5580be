/*
 * Checks the process-wide LanguagesManager singleton. It loads the language list and translations
 * found beside the program, and an unknown item translates to an empty string. ChangeLanguage
 * stores its index in the registry LanguageIndex value and refuses an index past the list.
 */
using System.Linq;
using Languages;
using Microsoft.Win32;
using PRIDEVIO;
using Xunit;

public class LanguagesManagerTests : TestEnvironment
{
    /// <summary>
    /// Returns the raw LanguageIndex value, or null when the key holds none; the callers compare it
    /// with an int.
    /// </summary>
    private static object StoredIndex()
    {
        using (RegistryKey key = Registry.LocalMachine.OpenSubKey(ProjectSettings.BaseKeyName))
            return key.GetValue("LanguageIndex");
    }

    [Fact]
    public void LoadsTheListBesideTheProgramAndTranslates()
    {
        LanguagesManager manager = LanguagesManager.GetInstance();
        manager.Refresh();

        Assert.Equal(new[] { "English", "Test" }, manager.GetLanguages().Cast<object>().Select(l => l.ToString()));
        Assert.Equal("PRIDEVIO Settings", manager.Translate("SiENotifier", "MenuItemSettingAppString"));
        Assert.Equal("", manager.Translate("SiENotifier", "NoSuchItem"));

        // a default language file may name an item twice: the first one counts
        Assert.True(manager.LoadDefaultLanguage(1));
        manager.Refresh();
    }

    [Fact]
    public void SwitchKeepsTheIndexInTheRegistryAndFallsBackToTheFirstLanguage()
    {
        LanguagesManager manager = LanguagesManager.GetInstance();
        try
        {
            Assert.True(manager.ChangeLanguage(1));
            Assert.Equal(1, StoredIndex());
            manager.Refresh();
            Assert.Equal("TE", manager.GetSelectedLang());
            Assert.Equal("Quit PRIDEVIO", manager.Translate("SiENotifier", "MenuItemExit"));
            Assert.Equal("Trial period", manager.Translate("SiENotifier", "TrialTitle"));

            // Index 2 is past the two listed languages, so ChangeLanguage returns false and the
            // stored index stays 1.
            Assert.False(manager.ChangeLanguage(2));
            Assert.Equal(1, StoredIndex());
        }
        finally
        {
            // Switching back in finally restores English for other tests sharing the singleton,
            // which the last assert confirms.
            manager.ChangeLanguage(0);
        }
        Assert.Equal("Exit", manager.Translate("SiENotifier", "MenuItemExit"));
    }
}
