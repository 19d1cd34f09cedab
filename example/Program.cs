using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The start: plays the engine's part. It builds the menu (scene 0) and level 1 (scene 1) as their scene files would,
/// runs their frames and hands the clicks read from standard input on to the buttons.
/// </summary>
public static class Program {
	/// <summary>
	/// The open scene's object; null in scenes 2 to 5, which hold no script of this project.
	/// </summary>
	public static GameObject scene;
	private static readonly Dictionary<string, Button> buttons = new Dictionary<string, Button>();

	public static void Main(string[] args) {
		Application.streamingAssetsPath = "src/StreamingAssets";
		Application.persistentDataPath = args.Length > 0 ? args[0] : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "letters");
		Directory.CreateDirectory(Application.persistentDataPath);
		OpenMenu();
		for (string line; (line = Console.ReadLine()) != null;) {
			Input(line.Trim());
		}
	}

	/// <summary>
	/// Asks for the menu, opens it and runs its first frame.
	/// </summary>
	public static void OpenMenu() {
		SceneManager.LoadScene(0);
		Input("1");
	}

	/// <summary>
	/// A button's field name clicks that button and runs a frame; a whole number runs that many frames. A scene that
	/// was asked for opens before the frames run. While level 1 is open, what it shows is printed.
	/// </summary>
	public static void Input(string line) {
		int frames;
		Button button;
		if (!int.TryParse(line, out frames)) {
			frames = 1;
			if (buttons.TryGetValue(line, out button)) {
				button.onClick.Invoke();
			}
		}
		if (SceneManager.requested >= 0) {
			Open(SceneManager.requested);
		}
		for (int i = 0; i < frames; i++) {
			MonoBehaviour.RunFrame();
		}
		if (scene?.GetComponent<level1>() != null) {
			Sprite sprite = scene.GetComponent<ImageHandler>().image.sprite;
			AudioSource source = scene.GetComponent<AudioSource>();
			Console.WriteLine("Level 1 shows " + scene.GetComponent<text>().TextField.text + ", a picture of " + sprite.rect.width + "x" + sprite.rect.height
				+ " and " + source.clip.name + (source.isPlaying ? " playing" : " silent"));
		}
	}

	private static void Open(int index) {
		SceneManager.requested = -1;
		buttons.Clear();
		scene = index > 1 ? null : new GameObject();
		if (index == 0) {
			levelSelect menu = scene.AddComponent<levelSelect>();
			menu.level1 = AddButton("level1");
			menu.level2 = AddButton("level2");
			menu.level3 = AddButton("level3");
			menu.level4 = AddButton("level4");
			menu.level5 = AddButton("level5");
			scene.AddComponent<onLoad>();
		} else if (index == 1) {
			scene.AddComponent<text>().TextField = new GameObject().AddComponent<Text>();
			scene.AddComponent<ImageHandler>().image = new GameObject().AddComponent<Image>();
			scene.AddComponent<AudioSource>();
			scene.AddComponent<level1>().button1 = AddButton("button1");
			scene.AddComponent<ChooseLetter>();
		}
	}

	private static Button AddButton(string name) => buttons[name] = new GameObject().AddComponent<Button>();
}
