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
		Texture2D texture;
		using (WWW www = new WWW(loadedURL)) {
			yield return www;
			texture = www.texture;
		}
		Sprite sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(.5f, .5f));
		image.transform.GetComponent<Image>().sprite = sprite;
	}
	private void Update() {
	}
}
