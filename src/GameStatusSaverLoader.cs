/*
 * Saves and restores in-progress game state (mode, score, level, timestamp and a stage-success
 * flag) as XML written through EasySave with encryption on. BackupUserData copies current values
 * from the static controllers into myData, SaveGameStatusToFile serializes myData to an XML string
 * and stores it under the short file name, and LoadGameStatusFromFile reverses this before
 * RestoreUserData pushes level and score back out. myData is the one object shared by all these
 * steps, so backup must precede save and load must precede restore. The existence check uses
 * persistentDataPath joined with the short name, while reads and writes pass only the short name
 * to EasySave.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using System.Text;
using UnityEngine;

/// <summary>
/// Class handles game status load and save to file.
/// </summary>
public class GameStatusSaverLoader {

	/// <summary>
	/// Public with a parameterless constructor, which XmlSerializer needs; only its public fields
	/// are written to the XML.
	/// </summary>
	public class GameStatusData
	{
		public int nowModel;
		public UInt64 nowScore;
		public int nowLevel;
		public DateTime time;

		public bool isStageSuccessed;

		public GameStatusData ()
		{}

		/// <summary>
		/// Call before SaveGameStatusToFile so the file holds current mode, level and score; time
		/// is the local clock at backup.
		/// </summary>
		public void BackupUserData(){
			this.nowModel = LoadingController.paramInt;
			this.nowLevel = UserDataController.Instance.CurrentGameLevel;
			nowScore = UserDataController.Instance.CurrentGameScore;
			time = DateTime.Now;
		}

		/// <summary>
		/// Only level and score are pushed back, to both controllers; nowModel and time stay in the
		/// data.
		/// </summary>
		public void RestoreUserData(){
			UserDataController.Instance.CurrentGameLevel = nowLevel;
			UserDataController.Instance.CurrentGameScore = nowScore;

			LoadingController.currentLevel = nowLevel;
			LoadingController.totalScore = nowScore;
		}
	}

	private string filePathName;
	private string shortFileName;

	public GameStatusData myData;

	public GameStatusSaverLoader ()
	{
		myData = new GameStatusData();
		filePathName = Application.persistentDataPath + "/data.dat";
		shortFileName = "data.dat";

		// EasySave's encryption settings are static, so each constructor sets them for every
		// EasySave call in the game.
		EasySave.encryptionOn = true;
		EasySave.encryptionPassword = Const.FILE_ENCRYPT_PASSWD;//unique per game
	}

	public GameStatusSaverLoader(string fileName)
	{
		myData = new GameStatusData();
		this.shortFileName = fileName;
		filePathName = Application.persistentDataPath + "/" + fileName;

		EasySave.encryptionOn = true;
		EasySave.encryptionPassword = Const.FILE_ENCRYPT_PASSWD;//unique per game
	}

	/// <summary>
	/// FileInfo.Delete does nothing when the file is missing.
	/// </summary>
	public void RemoveContinueFile(){
		FileInfo fileInfo = new FileInfo(filePathName);
		fileInfo.Delete();
	}

	public bool LoadGameStatusFromFile()
	{
		// Checked on the full path, while EasySave below gets only the short name.
		if (!FileIsExistsAtPath(filePathName))
		{
			return false;
		}

		try{
			string fileText = EasySave.loadString(shortFileName);
			myData = (GameStatusData)DeserializeObject(fileText);
		}
		catch(Exception e)
		{
			Debug.LogError(e.Message);
			return false;
		}	

		return true;
	}
	
	public bool SaveGameStatusToFile(bool isStageEnd = false)
	{
		try{
			// Set before serializing so the flag is part of the written XML; it stays set in
			// myData even if saving then fails.
			myData.isStageSuccessed = isStageEnd;
			string fileText = SerializeObject(myData);
			EasySave.saveString(fileText, shortFileName);
			
		} catch(Exception e)
		{
			Debug.LogError(e.Message);
			
			return false;
		}
		return true;
	}

	private bool FileIsExistsAtPath(string fullFilePathName)
	{
		FileInfo fileInfo = new FileInfo(fullFilePathName);
		if (fileInfo.Exists)
			return true;
		
		return false;
	}
	
	private string UTF8ByteArrayToString(byte[] characters)
	{
		
		UTF8Encoding encoding = new UTF8Encoding();
		String constructedString = encoding.GetString(characters);
		return (constructedString);
	}
	
	private byte[] StringToUTF8ByteArray(string pXmlString)
	{
		UTF8Encoding encoding = new UTF8Encoding();
		byte[] byteArray = encoding.GetBytes(pXmlString);
		return byteArray;
	}
	
	// Here we serialize our UserData object of myData
	private string SerializeObject(object pObject)
	{
		string XmlizedString = null;
		MemoryStream memoryStream = new MemoryStream();
		// Built for GameStatusData whatever pObject's runtime type is; any other type makes
		// Serialize throw.
		XmlSerializer xs = new XmlSerializer(typeof(GameStatusData));
		XmlTextWriter xmlTextWriter = new XmlTextWriter(memoryStream, Encoding.UTF8);
		
		xs.Serialize(xmlTextWriter, pObject);
		memoryStream = (MemoryStream)xmlTextWriter.BaseStream;
		XmlizedString = UTF8ByteArrayToString(memoryStream.ToArray());
		return XmlizedString;
	}
	
	// Here we deserialize it back into its original form
	private object DeserializeObject(string pXmlizedString)
	{
		XmlSerializer xs = new XmlSerializer(typeof(GameStatusData));
		MemoryStream memoryStream = new MemoryStream(StringToUTF8ByteArray(pXmlizedString));
		return xs.Deserialize(memoryStream);
	}
	
	
}
