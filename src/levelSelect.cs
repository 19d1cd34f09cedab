/*
 * Wires five buttons so that each one loads a scene by number.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class levelSelect : MonoBehaviour
{
    public Button level1;
    public Button level2;
    public Button level3;
    public Button level4;
    public Button level5;

    public void OnClick(int level)
    {
        // The int overload loads by build-settings index, so button n opens the scene at index n.
        SceneManager.LoadScene(level);
        print("Level number is " + level);
    }
    void Start ()
    {
        level1.onClick.AddListener(() => { OnClick(1); });
        level2.onClick.AddListener(() => { OnClick(2); });
        level3.onClick.AddListener(() => { OnClick(3); });
        level4.onClick.AddListener(() => { OnClick(4); });
        level5.onClick.AddListener(() => { OnClick(5); });
	}
	
	void Update ()
    {
	}
}
