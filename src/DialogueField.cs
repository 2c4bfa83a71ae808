/*
 * Types the current line of a dialogue one letter at a time, then waits for the interact key to
 * advance, or to open and confirm a choice menu when the line has options. StartDialogue sets the
 * dialogue and two callbacks and activates the object; confirming an option reports its key, and
 * passing the last line hides the object and reports the end. Update only runs while the object is
 * active, which Awake switches off.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class DialogueField : MonoBehaviour
{
    private System.Action DialogueEnd;
    private System.Action<string> OptionChossen;
    public static DialogueField Instance { get; private set; }

    [SerializeField] private TextMeshProUGUI SpeekerNameText;
    [SerializeField] private TextMeshProUGUI Text;

    [SerializeField] private TextMeshProUGUI OptionText;
    [SerializeField] private List<TextMeshProUGUI> OptionsTextList;

    private float LetterSpeed = 0.03f;
    /// <summary>
    /// Counts down to the next letter and is reset to LetterSpeed after each one, so about 33
    /// letters appear per second, at most one per frame.
    /// </summary>
    private float NextLetterTimer = 0.03f;

    private Dialogue AcctualDialogue;
    private int AcctualText;
    private int AcctualLetter;
    private bool WaitingForConfrim;
    private bool OptionsMenu;
    private int AcctualChossenOption;
    private void Awake()
    {
        Instance = this;
        gameObject.SetActive(false);
    }
    void Update()
    {
        // While waiting, typing is paused; the same key first opens the options and, once they
        // show, confirms the highlighted one.
        if (WaitingForConfrim)
        {   
            if (Input.GetKeyDown(Settings.Interact))
            {
                DialogueOptions Options = AcctualDialogue.Content[AcctualText].Options;
                if(Options != null && Options.Options.Count > 0)
                {
                    if (!OptionsMenu)
                    {
                        OptionsStart();
                    }
                    else
                    {
                        OptionsConfrim();
                    }
                }
                else
                {
                    Confrim();
                }
            }
        }
        else
        {
            HandleLetters();
        }

        if (OptionsMenu)
        {
            HandleOptions();
        }
    }

    private void OptionsStart()
    {
        // WaitingForConfrim stays true, so the next interact press goes to OptionsConfrim instead
        // of typing.
        OptionsMenu = true;
        AcctualChossenOption = 0;
        SpeekerNameText.text = "";
        Text.text = "";
        DialogueOptions CurrentOptions = AcctualDialogue.Content[AcctualText].Options;
        OptionText.text = CurrentOptions.OptionText;
        int i = 0;
        // Slots beyond the option count are blanked so no earlier choice text remains.
        foreach (TextMeshProUGUI OptionText in OptionsTextList)
        {
            if (i < CurrentOptions.Options.Count)
            {
                OptionText.text = CurrentOptions.Options[i].OptionText;
            }
            else
            {
                OptionText.text = "";
            }
            i++;
        }
        UpdateOptionDisplay();
    }
    private void Confrim()
    {
        AcctualText++;
        AcctualLetter = 0;
        Text.text = "";
        // Passing the last line ends the dialogue; clearing WaitingForConfrim afterwards lets the
        // next line start typing if there is one.
        if (AcctualText >= AcctualDialogue.Content.Count)
            EndDialogue();
        WaitingForConfrim = false;
    }
    private void OptionsConfrim()
    {
        OptionsMenu = false;
        // The key is reported before Confrim, so listeners see the choice before the next line or
        // the end callback.
        OptionChossen?.Invoke(AcctualDialogue.Content[AcctualText].Options.Options[AcctualChossenOption].OptionKey);
        OptionText.text = "";
        foreach (TextMeshProUGUI OptionText in OptionsTextList)
        {
            OptionText.text = "";
        }
        Confrim();
    }

    private void HandleOptions()
    {
        int OptionsCount = AcctualDialogue.Content[AcctualText].Options.Options.Count;
        if (Input.GetKeyDown(Settings.Up))
        {
            // Both directions wrap: with three options, Up from 0 gives 2, and Down from 2 gives 3
            // % 3 = 0.
            AcctualChossenOption--;
            if(AcctualChossenOption < 0)
            {
                AcctualChossenOption = OptionsCount - 1;
            }
            UpdateOptionDisplay();
        }
        if (Input.GetKeyDown(Settings.Down))
        {
            AcctualChossenOption++;
            AcctualChossenOption %= OptionsCount;
            UpdateOptionDisplay();
        }
    }

    private void UpdateOptionDisplay()
    {
        DialogueOptions CurrentOptions = AcctualDialogue.Content[AcctualText].Options;
        for(int i = 0; i < CurrentOptions.Options.Count; i++)
        {
            // Only the selected entry gets the arrow prefix.
            OptionsTextList[i].text = (AcctualChossenOption == i ? "-> " : "")+ CurrentOptions.Options[i].OptionText;
        }
    }

    private void EndDialogue()
    {
        gameObject.SetActive(false);
        DialogueEnd();
    }
    private void HandleLetters()
    {
        SpeekerNameText.text = AcctualDialogue.Content[AcctualText].SpeekerName;
        NextLetterTimer -= Time.deltaTime;
        if (NextLetterTimer < 0)
        {
        
            // One character is appended per elapsed interval; once the whole line is shown, typing
            // stops until confirm.
            Text.text += AcctualDialogue.Content[AcctualText].Content[AcctualLetter];
            AcctualLetter++;
            if(AcctualLetter >= AcctualDialogue.Content[AcctualText].Content.Length)
                WaitingForConfrim = true;
            NextLetterTimer = LetterSpeed;
        }
    }

    public void StartDialogue(Dialogue dialogue, System.Action DialogueEnd, System.Action<string> OptionChossen)
    {
        AcctualDialogue = dialogue;
        AcctualText = 0;
        AcctualLetter = 0;
        Text.text = "";
        gameObject.SetActive(true);
        this.DialogueEnd = DialogueEnd;
        this.OptionChossen = OptionChossen;
        WaitingForConfrim = false;
    }
}
