/*
 * Runs the program's own scenes through Program.OpenMenu and Program.Input, with both Application
 * folders inside a fresh temporary folder, then checks the files, component state and console log
 * they leave. The constructor sends Console.Out to a StringWriter, so assertions can search what
 * Debug.Log printed. Dispose restores the console and deletes the folder. MakeDatabase writes a
 * small PNG, WAV and SQLite file before a test opens level 1.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The engine stand-in and the start keep their state in static fields.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test drives the start's own scenes on data made in a temporary folder, and reads what is logged.
public class GameTests : IDisposable {
	/// <summary>
	/// A random name gives each test instance its own folder, which Dispose deletes with everything
	/// in it.
	/// </summary>
	private readonly string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
	private readonly TextWriter output = Console.Out;
	private readonly StringWriter log = new StringWriter();

	public GameTests() {
		Application.streamingAssetsPath = Directory.CreateDirectory(Path.Combine(folder, "streaming")).FullName;
		Application.persistentDataPath = Directory.CreateDirectory(Path.Combine(folder, "persistent")).FullName;
		// Redirecting before OpenMenu captures the menu's first frame, whose banner request the
		// last test counts.
		Console.SetOut(log);
		Program.OpenMenu();
	}

	public void Dispose() {
		Console.SetOut(output);
		Directory.Delete(folder, true);
	}

	/// <summary>
	/// Every letterID gives letter, which has one row in letters, beside a row of "Z" whose files don't exist.
	/// </summary>
	private string MakeDatabase(string folderName, string letter) {
		string png = Path.Combine(folder, letter + ".png");
		string wav = Path.Combine(folder, letter + ".wav");
		// The PNG header of a picture of 3x2.
		File.WriteAllBytes(png, new byte[] { 0x89, 80, 78, 71, 13, 10, 26, 10, 0, 0, 0, 13, 73, 72, 68, 82, 0, 0, 0, 3, 0, 0, 0, 2 });
		// A silent WAV of 0.1 s: the header's byte rate and data size, then the data.
		byte[] sound = new byte[44 + 1600];
		// GetAudioClip divides the int at byte 40 by the int at byte 28: 1600 / 16000 = 0.1 s.
		BitConverter.GetBytes(16000).CopyTo(sound, 28);
		BitConverter.GetBytes(1600).CopyTo(sound, 40);
		File.WriteAllBytes(wav, sound);
		// folderName "streaming" or "persistent" picks which of the two folders made in the
		// constructor gets the database.
		string path = Path.Combine(folder, folderName, "letters.db");
		using (SqliteConnection connection = new SqliteConnection("URI=file:" + path)) {
			connection.Open();
			Execute(connection, "CREATE TABLE letterSelection (letterID INTEGER, letter TEXT); CREATE TABLE letters (rowID INTEGER PRIMARY KEY, Letter TEXT, imageURL TEXT, soundURL TEXT);");
			for (int id = 1; id <= 26; id++) {
				Execute(connection, "INSERT INTO letterSelection VALUES (@p0, @p1);", id, letter);
			}
			// Inserted first, the "Z" row gets rowID 1 and the letter's row gets rowID 2.
			Execute(connection, "INSERT INTO letters (Letter, imageURL, soundURL) VALUES (@p0, @p1, @p2);", "Z", "missing.png", "missing.wav");
			Execute(connection, "INSERT INTO letters (Letter, imageURL, soundURL) VALUES (@p0, @p1, @p2);", letter, png, wav);
		}
		// The WAV path is returned because the clip's name is the URL it was loaded from.
		return wav;
	}

	private static void Execute(SqliteConnection connection, string sql, params object[] values) {
		using (SqliteCommand command = connection.CreateCommand()) {
			command.CommandText = sql;
			for (int i = 0; i < values.Length; i++) {
				command.Parameters.Add(new SqliteParameter("@p" + i, values[i]));
			}
			command.ExecuteNonQuery();
		}
	}

	[Fact]
	public void Level1CopiesTheDatabaseShowsTheLetterWithItsPictureAndSoundAndPicksAgainOnClick() {
		string wav = MakeDatabase("streaming", "B");
		// Clicking asks for scene 1, which Input opens and then runs one frame, so the checks
		// below see the state after that frame.
		Program.Input("level1");
		Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "letters.db")));
		Assert.Equal("B", Program.scene.GetComponent<text>().TextField.text);
		Rect picture = Program.scene.GetComponent<ImageHandler>().image.sprite.rect;
		Assert.Equal(new[] { 3f, 2f }, new[] { picture.width, picture.height });
		AudioSource source = Program.scene.GetComponent<AudioSource>();
		Assert.Equal(wav, source.clip.name);
		Assert.True(source.isPlaying);
		Program.Input("button1");
		// One line comes from the first frame and a second after the click.
		Assert.Equal(2, Regex.Matches(log.ToString(), "The Letter is B").Count);
	}

	[Fact]
	public void Level1UsesADatabaseAlreadyInThePersistentFolderWithoutOverwritingIt() {
		MakeDatabase("streaming", "B");
		MakeDatabase("persistent", "C");
		byte[] before = File.ReadAllBytes(Path.Combine(Application.persistentDataPath, "letters.db"));
		Program.Input("level1");
		Assert.Equal("C", Program.scene.GetComponent<text>().TextField.text);
		Assert.Equal(before, File.ReadAllBytes(Path.Combine(Application.persistentDataPath, "letters.db")));
	}

	[Fact]
	public void AFailedCopyWritesNoDatabase() {
		// With no database in the streaming folder, opening level 1 throws out of Input.
		Assert.ThrowsAny<Exception>(() => Program.Input("level1"));
		Assert.False(File.Exists(Path.Combine(Application.persistentDataPath, "letters.db")));
	}

	[Fact]
	public void ALetterIdWithNoRowGivesErrorAndALetterWithNoRowNoChoice() {
		MakeDatabase("persistent", "B");
		ChooseLetter chooseLetter = new GameObject().AddComponent<ChooseLetter>();
		// Only ids 1 to 26 were inserted, so 27 matches no row.
		Assert.Equal("error", chooseLetter.AccessDatabaseToGetLetter(10, "letterSelection", "letterID", 27));
		// rowID 50 matches no row; the call only has to return without throwing.
		chooseLetter.AccessDatabaseForLetterChoices(50, "letters", "Letter", "error", "rowID");
	}

	[Fact]
	public void EachMenuButtonAsksForItsScene() {
		levelSelect menu = Program.scene.GetComponent<levelSelect>();
		Button[] buttons = { menu.level1, menu.level2, menu.level3, menu.level4, menu.level5 };
		for (int level = 1; level <= 5; level++) {
			// Input is not called, so the scene asked for never opens and the menu stays for the
			// next button.
			buttons[level - 1].onClick.Invoke();
			Assert.Equal(level, SceneManager.requested);
			Assert.Contains("Level number is " + level, log.ToString());
		}
	}

	[Fact]
	public void TheBannerIsRequestedAtStartAndRenewedAfter1800Frames() {
		string banner = "Banner requested for ad unit YOUR_ADMOB_AD_UNIT_ID at Bottom";
		Assert.Single(Regex.Matches(log.ToString(), banner));
		// With the constructor's frame this makes 1799; the next Input runs frame 1800.
		Program.Input("1798");
		Assert.DoesNotContain("Banner destroyed", log.ToString());
		Program.Input("1");
		Assert.Contains("Banner destroyed", log.ToString());
		Assert.Equal(2, Regex.Matches(log.ToString(), banner).Count);
	}
}
