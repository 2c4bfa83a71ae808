/*
 * Keeps a static achievement list, marks the entries named in the saved DoneAchievements, and
 * splits the visible entries into pages of five for display. Awake builds the pages and the
 * completion percentage. GetAchievement can be called statically to mark and record one entry.
 * Nastepne and Poprzednie wrap around the pages and redraw them through UpdateStrona.
 */
using System.Collections.Generic;
using System;
using TMPro;
using UnityEngine;

public class OsiagnieciaPanel : MonoBehaviour
{

    #region Serialized Data

    [Serializable]
    public class Osiagniecie
    {
        public string name;
        [TextArea]
        public string description;

        [NonSerialized]
        public bool done = false;
    }

    [SerializeField]
    private List<Osiagniecie> osiagnieciaBase = new();
    #endregion

    [SerializeField]
    private OsiagniecieMono OsiagnieciePrefab;

    [SerializeField]
    private GameObject Panel;

    [SerializeField]
    private TextMeshProUGUI UkonczonoTekst;

    [SerializeField]
    private TextMeshProUGUI StronyTekst;

    [SerializeField]
    private Transform OsiagnieciaContainer;

    private List<List<Osiagniecie>> Strony = new();
    private int StronaIndex = 0;

    #region Properties
    /// <summary>
    /// Static, so the list and the done flags on its entries outlive this component; GetAchievement
    /// does nothing while it is still null.
    /// </summary>
    private static List<Osiagniecie> Osiagniecia;

    public static bool ShowAllAchievements => SaveData.instance.ShowAllAchievements;

    #endregion

    private void Awake()
    {
        // Only the first panel to wake supplies the list; later panels keep using that same list
        // instead of their own inspector data.
        if (Osiagniecia == null)
        {
            Osiagniecia = osiagnieciaBase;
        }
        if(SaveData.instance.DoneAchievements.Count > 0)
        {
            foreach (var osiagnieciaName in SaveData.instance.DoneAchievements)
            {
                foreach (var osiagniecie in Osiagniecia)
                {
                    if(osiagniecie.name.ToUpper() == osiagnieciaName.ToUpper())
                    {
                        osiagniecie.done = true;
                        break;
                    }
                }
            }
        }

        Strony.Clear();
        Strony.Add(new());

        int StronaLicznik = 0;

        int UkonczoneOsiagniecia = 0;

        foreach (var osiagniecie in Osiagniecia)
        {
            // An entry is paged if it is done or when all entries are shown; hidden entries still
            // count towards the total. With 12 visible entries the pages hold 5, 5 and 2.
            if (osiagniecie.done || ShowAllAchievements)
            {
                if (StronaLicznik >= 5)
                {
                    Strony.Add(new());
                    StronaIndex++;
                    StronaLicznik = 0;
                }
                // Only the first page is instantiated here; StronaIndex temporarily tracks the
                // page being filled and is reset to 0 after the loop.
                if(StronaIndex == 0)
                Instantiate(OsiagnieciePrefab, OsiagnieciaContainer).SetUp(osiagniecie.done ? osiagniecie.name : "???", osiagniecie.description, osiagniecie.done);

                Strony[StronaIndex].Add(osiagniecie);

                StronaLicznik++;
            }
            if (osiagniecie.done)
            {
                UkonczoneOsiagniecia++;
            }
        }

        StronaIndex = 0;

        // The percentage is truncated, so 2 of 7 done gives 28.57, shown as 28%; an empty list
        // skips the text to avoid dividing by zero.
        if(Osiagniecia.Count != 0)
        UkonczonoTekst.text = $"Ukończono: {(int)((float)UkonczoneOsiagniecia / Osiagniecia.Count * 100)}%";

        StronyTekst.text = "1/" + Strony.Count.ToString();
    }

    public static void GetAchievement(string name)
    {
        foreach (var item in Osiagniecia ?? new())
        {
            if(item.name.ToUpper() == name.ToUpper())
            {
                item.done = true;
                SaveData.instance.DoneAchievements.Add(item.name);
                return;
            }
        }
    }

    public void Nastepne()
    {
        StronaIndex++;
        // Wraps from the last page to the first, so index 2 with 3 pages becomes 0.
        StronaIndex %= Strony.Count;

        UpdateStrona();
    }

    public void Poprzednie()
    {
        StronaIndex--;
        if(StronaIndex < 0)
        {
            StronaIndex = Strony.Count - 1;
        }
        UpdateStrona();
    }

    private void UpdateStrona()
    {
        StronaIndex = Math.Clamp(StronaIndex, 0, Strony.Count - 1);

        foreach (Transform child in OsiagnieciaContainer)
        {
            Destroy(child.gameObject);
        }

        foreach (var osiagniecie in Strony[StronaIndex])
        {
            Instantiate(OsiagnieciePrefab, OsiagnieciaContainer).SetUp(osiagniecie.done ? osiagniecie.name : "???", osiagniecie.description, osiagniecie.done);
        }

        StronyTekst.text = (StronaIndex + 1).ToString() + "/" + Strony.Count.ToString();
    }

    public void Open()
    {
        Panel.SetActive(true);
    }

    public void Close()
    {
        Panel.SetActive(false);
    }

}
