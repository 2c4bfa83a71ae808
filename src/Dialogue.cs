/*
 * Serializable dialogue data: an id with its ordered lines, each with a speaker, text and optional
 * choices.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class Dialogue
{
    public int id;
    public List<DialogueLog> Content;
}


[Serializable]
public class DialogueLog
{
    public string SpeekerName;
    [TextArea]
    public string Content;
    /// <summary>
    /// Null or empty options mean the line just advances on confirm.
    /// </summary>
    public DialogueOptions Options;
}

[Serializable]
public class DialogueOptions
{
    [TextArea]
    public string OptionText;
    public List<DialogueOption> Options;
}

[Serializable]
public class DialogueOption
{
    public string OptionText;
    [Tooltip("Returned in event after chossing this option")]
    public string OptionKey;
}
