using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class level1 : MonoBehaviour
{
    public Button button1;
    public Image hint;
    private ChooseLetter chooseLetter;

	/// <summary>
	/// Shows a first letter once the database is copied. The button then picks a new one on each click.
	/// </summary>
	IEnumerator Start ()
    {
        chooseLetter = GetComponent<ChooseLetter>();
        yield return chooseLetter.dbCopy;
        GetComponent<ChooseLetter>().CreateLetter();
        button1.onClick.AddListener(() => { chooseLetter.CreateLetter(); });
    }

    void Update ()
    {
        
    }
}
