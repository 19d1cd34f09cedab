/*
 * Picks a random letter from a SQLite database, shows it, and loads a picture and a sound that
 * match it. Awake sets the database paths and, on the first run, starts a coroutine that copies
 * the bundled database into persistent storage. CreateLetter draws a letter id, reads that
 * letter's name, and then picks one matching row at random from the letters table. That row's
 * image and sound URLs are stored in fields, which the audio coroutine and ImageHandler then load.
 * Both queries must finish before those coroutines start, because the coroutines read the fields.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System.Data;
using Mono.Data.Sqlite;

public class ChooseLetter : MonoBehaviour {
	private string dbPath;
	private string dbFolder;
	private string dbFile;
	private string dbOldPath;
	private text Text;
	private string letter;
	private string letterimage;
	private string lettersound;
	public AudioSource source;
	private ImageHandler imageHandler;
	public Coroutine dbCopy;

	// Awake runs before any Start, so the paths are set before level1.Start asks for a letter.
	public void Awake() {
		dbFolder = Application.persistentDataPath + "/";
		dbFile = Application.persistentDataPath + "/letters.db";
		// FailIfMissing=True makes Open throw instead of creating an empty database when
		// letters.db is absent, for example before MoveDB has written it.
		dbPath = "URI=file:" + Application.persistentDataPath + "/letters.db;FailIfMissing=True";
		dbOldPath = Application.streamingAssetsPath + "/letters.db";
		// Copies only on the first run. The copy finishes over later frames; level1 waits for dbCopy.
		if (!File.Exists(dbFile)) {
			// When the file already exists, dbCopy stays null, and yielding null waits only one
			// frame.
			dbCopy = StartCoroutine(MoveDB());
		}
	}

	public void CreateLetter() {
		letter = generateRandomLetter();
		// Clearing both URLs means that when no row matches, the loaders get empty strings rather
		// than the previous letter's URLs.
		letterimage = string.Empty;
		lettersound = string.Empty;
		// This must run before SetAudio and LoadImage start, since both read letterimage and
		// lettersound.
		AccessDatabaseForLetterChoices(50, "letters", "Letter", letter, "rowID");
		Text = GetComponent<text>();
		Text.SetText(letter);
		StartCoroutine(SetAudio());
		imageHandler = GetComponent<ImageHandler>();
		StartCoroutine(imageHandler.LoadImage(letterimage));
	}

	//Copy the bundled database into persistent storage.
	private IEnumerator MoveDB() {
		Debug.Log(dbOldPath);
		Debug.Log(dbFile);
		// The check only logs; the WWW request below runs either way.
		if (File.Exists(dbOldPath)) {
			Debug.Log("File Found");
		} else {
			Debug.Log("File Not Found!!!!");
		}
		using (WWW loadDB = new WWW(dbOldPath)) {
			Debug.Log("Waiting For DB to Load");
			yield return loadDB;
			Debug.Log("Done Downloading DB");
			// On an error no file is written, so the next run copies again.
			if (loadDB.error == null) {
				File.WriteAllBytes(dbFile, loadDB.bytes);
			}
			// Holding the coroutine five more seconds delays anything that yields on dbCopy until
			// after the write.
			yield return new WaitForSecondsRealtime(5f);
		}
	}

	private IEnumerator SetAudio() {
		source = GetComponent<AudioSource>();
		// StartCoroutine runs the body up to the first yield at once, so the URL read here is the
		// one set by the query in CreateLetter.
		using (WWW www = new WWW(lettersound)) {
			yield return www;
			source.clip = www.GetAudioClip();
		}
		source.Play();
	}

	private void Update() {
	}

	public string generateRandomLetter() {
		System.Random random = new System.Random();
		// The upper bound of Next is exclusive, so letterId is 1 to 26.
		int letterId = random.Next(1, 27);
		return AccessDatabaseToGetLetter(10, "letterSelection", "letterID", letterId);
	}

	/// <summary>
	/// The table, column and orderBy values are pasted into the SQL text, while filter and limit
	/// are bound as parameters. Three passes run in order: count the matching rows, collect their
	/// first-column ids, then read columns 2 and 3 of one id chosen at random.
	/// </summary>
	public void AccessDatabaseForLetterChoices(int limit, string table, string column, string filter, string orderBy) {
		string choicesQuery = "SELECT * FROM " + table + " WHERE " + column + " is @Filter ORDER BY " + orderBy + " ASC LIMIT @Count;";

		//Count the matching rows.
		int rowCount = 0;
		using (SqliteConnection connection = new SqliteConnection(dbPath)) {
			connection.Open();
			using (SqliteCommand command = connection.CreateCommand()) {
				command.CommandType = CommandType.Text;
				command.CommandText = choicesQuery;
				command.Parameters.Add(new SqliteParameter { ParameterName = "Count", Value = limit });
				command.Parameters.Add(new SqliteParameter { ParameterName = "Filter", Value = filter });
				using (SqliteDataReader reader = command.ExecuteReader()) {
					while (reader.Read()) {
						// LIMIT caps rowCount at limit; for example, 3 matching rows with limit 50
						// give 3.
						rowCount++;
					}
				}
			}
		}

		// With no match, the method returns and the URLs stay empty, as CreateLetter set them.
		if (rowCount == 0) {
			return;
		}
		int[] rowIds = new int[rowCount];
		System.Random random = new System.Random();
		// This gives 1 to rowCount, so rowIds[choice - 1] indexes 0 to rowCount - 1; with rowCount
		// 3, choice 2 reads rowIds[1].
		int choice = random.Next(1, rowCount + 1);

		//Collect the row ids of the matching rows.
		using (SqliteConnection connection = new SqliteConnection(dbPath)) {
			connection.Open();
			using (SqliteCommand command = connection.CreateCommand()) {
				command.CommandType = CommandType.Text;
				command.CommandText = choicesQuery;
				Debug.Log("The Command text is " + command.CommandText);
				command.Parameters.Add(new SqliteParameter { ParameterName = "Count", Value = limit });
				command.Parameters.Add(new SqliteParameter { ParameterName = "Filter", Value = filter });
				using (SqliteDataReader reader = command.ExecuteReader()) {
					int index = 0;
					while (reader.Read()) {
						// The second pass repeats the first query, so it yields the same number of
						// rows the array was sized for.
						rowIds[index] = reader.GetInt32(0);
						index++;
					}
				}
			}
		}

		//Read the image and sound of the chosen row.
		using (SqliteConnection connection = new SqliteConnection(dbPath)) {
			connection.Open();
			using (SqliteCommand command = connection.CreateCommand()) {
				command.CommandType = CommandType.Text;
				command.CommandText = "SELECT * FROM " + table + " WHERE rowID is @RowId ORDER BY " + orderBy + " ASC LIMIT @Count;";
				Debug.Log("The Command text is " + command.CommandText);
				command.Parameters.Add(new SqliteParameter { ParameterName = "Count", Value = limit });
				command.Parameters.Add(new SqliteParameter { ParameterName = "RowId", Value = rowIds[choice - 1] });
				using (SqliteDataReader reader = command.ExecuteReader()) {
					while (reader.Read()) {
						int letterId = reader.GetInt32(0);
						string letterName = reader.GetString(1);
						string imageUrl = reader.GetString(2);
						string soundUrl = reader.GetString(3);
						Debug.Log("The Letter is " + letterName + "|| The imgURL is " + imageUrl + "|| the soundURL is " + soundUrl + "|| The letter ID is " + letterId);
						letterimage = imageUrl;
						lettersound = soundUrl;
					}
				}
			}
		}
	}

	/// <summary>
	/// The return inside the loop ends the method at the first row, so the result is column 1 of
	/// that row, or "error" when no row matches.
	/// </summary>
	public string AccessDatabaseToGetLetter(int limit, string table, string column, int filter) {
		using (SqliteConnection connection = new SqliteConnection(dbPath)) {
			Debug.Log(dbPath);
			connection.Open();
			using (SqliteCommand command = connection.CreateCommand()) {
				command.CommandType = CommandType.Text;
				command.CommandText = "SELECT * FROM " + table + " WHERE " + column + " is @Filter LIMIT @Count;";
				Debug.Log("The Command text is " + command.CommandText);
				command.Parameters.Add(new SqliteParameter { ParameterName = "Count", Value = limit });
				command.Parameters.Add(new SqliteParameter { ParameterName = "Filter", Value = filter });
				using (SqliteDataReader reader = command.ExecuteReader()) {
					while (reader.Read()) {
						return reader.GetString(1);
					}
				}
			}
		}
		return "error";
	}
}
