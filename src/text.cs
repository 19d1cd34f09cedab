/*
 * Writes a given string into the Text component assigned to TextField.
 */
using UnityEngine;
using UnityEngine.UI;

public class text : MonoBehaviour {

	public Text TextField;
	private Text answerText;

	void Start () {
		answerText = gameObject.GetComponent<Text>();
	}
	
	public void SetText(string letter) {
		TextField.text = letter;
	}
	void Update () {
		
	}
}
