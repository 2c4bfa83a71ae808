/// <summary>
/// JsonUtility stores these as ints, so add new members only at the end.
/// </summary>
public enum Item
{
    Farba,
    Czaszka,
    StalowaBuba,
    PaznokciePawla,
    SilnaWola,
    SzemraneTechniki,
    MazowszeKey
}
