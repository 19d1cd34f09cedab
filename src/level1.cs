using UnityEngine;
using UnityEngine.UI;

public class level1 : MonoBehaviour
{
    public Button button1;
    public Image hint;
    private ChooseLetter chooseLetter;

	/// <summary>
	/// Shows a first letter at once. The button then picks a new one on each click.
	/// </summary>
	void Start ()
    {
        chooseLetter = GetComponent<ChooseLetter>();
        GetComponent<ChooseLetter>().CreateLetter();
        button1.onClick.AddListener(() => { chooseLetter.CreateLetter(); });
    }

    void Update ()
    {
        
    }
}
