/*
 * Checks the achievement panel and the note count. Shown collects the entries placed under the
 * panel's private OsiagnieciaContainer, and Text reads one TextMeshProUGUI field of an entry. Each
 * test seeds SaveData.instance before building the panel from the seven Names.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;

public class ProgressTests : GameTest
{
    static string[] Names = { "A", "B", "C", "D", "E", "F", "G" };

    static OsiagniecieMono[] Shown(OsiagnieciaPanel panel) =>
        ((Transform)Field(panel, "OsiagnieciaContainer")).Cast<Transform>().Select(t => t.GetComponent<OsiagniecieMono>()).ToArray();

    static string Text(OsiagniecieMono entry, string field) => ((TextMeshProUGUI)Field(entry, field)).text;

    [Fact]
    public void PanelShowsTheDoneAchievementsFromTheSave()
    {
        // Done names are stored here in lower case for b but still match B, and with 2 of 7 done
        // the panel shows 28% although 2/7 is 28.57, so the figure is cut to a whole number, not
        // rounded; the list fits on one page.
        SaveData.instance.DoneAchievements.AddRange(new[] { "b", "D" });
        var panel = Achievements(Names);
        var shown = Shown(panel);
        Assert.Equal(new[] { "B", "D" }, shown.Select(e => Text(e, "NameTekst")));
        Assert.All(shown, e => Assert.True(((GameObject)Field(e, "CheckMark")).activeSelf));
        Assert.Equal("Ukończono: 28%", ((TextMeshProUGUI)Field(panel, "UkonczonoTekst")).text);
        Assert.Equal("1/1", ((TextMeshProUGUI)Field(panel, "StronyTekst")).text);

        // GetAchievement with g appends the name as it is spelt in Names, G, after the existing
        // entries.
        OsiagnieciaPanel.GetAchievement("g");
        Assert.Equal(new[] { "b", "D", "G" }, SaveData.instance.DoneAchievements);
    }

    [Fact]
    public void ShowingAllPagesHidesTheNamesNotDoneAndWraps()
    {
        // With ShowAllAchievements every name is listed but undone ones read ???; five entries fit
        // on a page, so seven names make two pages.
        SaveData.instance.ShowAllAchievements = true;
        SaveData.instance.DoneAchievements.Add("A");
        var panel = Achievements(Names);
        var pages = (TextMeshProUGUI)Field(panel, "StronyTekst");
        Assert.Equal(new[] { "A", "???", "???", "???", "???" }, Shown(panel).Select(e => Text(e, "NameTekst")));
        Assert.Equal("1/2", pages.text);

        // Poprzednie from page 1 wraps to page 2, which holds the remaining 2, and Nastepne wraps
        // back to page 1 with 5.
        panel.Poprzednie();
        EngineHost.Frame();
        Assert.Equal("2/2", pages.text);
        Assert.Equal(2, Shown(panel).Length);
        panel.Nastepne();
        EngineHost.Frame();
        Assert.Equal("1/2", pages.text);
        Assert.Equal(5, Shown(panel).Length);
    }

    [Fact]
    public void TheTwelfthNewNoteGrantsTheAchievement()
    {
        Audio("notatka");
        Achievements("Co ty pierdolisz?");
        DialogueUI();
        // Ten notes are already read. Note 11 makes the count 11 and plays notatka, and reading it
        // again does not count twice. Note 12 reaches twelve and grants the achievement.
        SaveData.instance.PrzeczytaneNotatki.AddRange(Enumerable.Range(1, 10));
        var notes = Enumerable.Range(11, 2).Select(id =>
        {
            var go = Obj("Note");
            Talker(go, Say(0, "x"));
            Add<notatka>(go, "id", id);
            go.SetActive(true);
            return go.GetComponent<DialogueManager>();
        }).ToArray();

        notes[0].StartDialogue(0);
        Assert.True(Playing("notatka"));
        Finish();
        notes[0].StartDialogue(0);
        Finish();
        Assert.Equal(11, SaveData.instance.PrzeczytaneNotatki.Count);
        Assert.False(Done("Co ty pierdolisz?"));
        notes[1].StartDialogue(0);
        Finish();
        Assert.True(Done("Co ty pierdolisz?"));
    }
}
