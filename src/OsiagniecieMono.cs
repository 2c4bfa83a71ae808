/*
 * Fills one achievement row: sets the name and description text, and shows the check mark only
 * when done is true.
 */
using TMPro;
using UnityEngine;

public class OsiagniecieMono : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI NameTekst;
    [SerializeField] private TextMeshProUGUI DescriptionTekst;
    [SerializeField] private GameObject CheckMark;

    public void SetUp(string name, string description, bool done)
    {
        NameTekst.text = name;
        DescriptionTekst.text = description;
        CheckMark.SetActive(done);
    }
}
