using UnityEngine;
using UnityEngine.UI;
using System.Collections;

//See this page for the steps that I followed to get this to work.
//https://answers.unity.com/questions/1369293/how-can-i-load-an-image-from-url-into-an-image-com.html

public class ImageHandler : MonoBehaviour {
	public Image image;

	/// <summary>
	/// The sprite covers the whole downloaded texture, with its pivot at the centre.
	/// </summary>
	public IEnumerator LoadImage(string loadedURL) {
		Debug.Log(loadedURL);
		Texture2D temp;
		using (WWW www = new WWW(loadedURL)) {
			yield return www;
			temp = www.texture;
		}
		Sprite sprite = Sprite.Create(temp, new Rect(0, 0, temp.width, temp.height), new Vector2(.5f, .5f));
		Transform thumb = image.transform;
		thumb.GetComponent<Image>().sprite = sprite;
	}
	private void Update() {
	}
}
