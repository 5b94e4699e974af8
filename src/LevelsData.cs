/*
 * Keeps per-level progress records (model, level, best score, stars, timestamp) in a list and
 * stores them through EasySave as XML, with EasySave's encryption switched on by each constructor.
 * Constructing the object already loads the named file. InitLevelData then checks the full path on
 * disk, reloads, and seeds 540 zeroed records when no readable file was found. Game code reads
 * records by list position with GetDataItem and raises best results with SetNewItem, then calls
 * SaveDataToFile, which serializes the whole list and writes it back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;

public class LevelsData
{

	/// <summary>
	/// Full path, used only for the on-disk existence check; EasySave reads and writes by
	/// shortFileName.
	/// </summary>
	string filePathName;
	string shortFileName;
	/// <summary>
	/// Replaced as a whole by each successful load, so a reference to the old list taken earlier no
	/// longer sees the loaded data.
	/// </summary>
	List<dataItem> myList = new List<dataItem>();

	public List<dataItem> MyList{
		get{
			return myList;
		}
		set{myList = value;}
	}

	public LevelsData ()
	{
		filePathName = Application.persistentDataPath + "/levelsdata.dat";
		shortFileName = "levelsdata.dat";
		// Set on EasySave itself before the first load, so they apply to every later save and
		// load, not just this object's.
		EasySave.encryptionOn = true;
		EasySave.encryptionPassword = Const.FILE_ENCRYPT_PASSWD;
		// A parse failure is logged and leaves the list as created, empty.
		LoadDataFromFile();
	}

	public LevelsData(string fileName)
	{
		shortFileName = fileName;
		filePathName = Application.persistentDataPath + "/" +fileName;
		EasySave.encryptionOn = true;
		EasySave.encryptionPassword = Const.FILE_ENCRYPT_PASSWD;
		LoadDataFromFile();
	}

	public void InitLevelData()
	{
		if(!InitDataWithFileName())
		{
			// Seeding runs only when no readable file existed: 3 models × 180 levels gives 540 items,
			// model-major, so an item's index is model * 180 + level.
			for(int i = 0; i < 3; i++)
			{
				for(int j = 0; j < 180; j++)
				{
					AddNewItem(i, j, 0, 0);
				}
			}
			// Saves again so the file holds the 540 seeded items; InitDataWithFileName has already
			// written the list as it was before seeding.
			SaveDataToFile();
		}
	}

	/// <summary>
	/// level is a list position, not matched against the items' level field: with the seeded
	/// layout, model 1 level 5 is position 185. Returns null when the position is at or past the
	/// end.
	/// </summary>
	public dataItem GetDataItem(int level)
	{
		dataItem item = null;
		if(null != MyList)
		{
			if(MyList.Count > level)
			{
				item = MyList[level];
			}
		}
		return item;
	}

	private bool FileIsExistsAtPath(string fullFilePathName)
	{
		FileInfo fi = new FileInfo(fullFilePathName);
		if(fi.Exists)
		{
			return true;
		}
		else
		{
			return false;
		}
	}

	public void AddNewItem(int model, int level, ulong score, int star)
	{
		dataItem item = new dataItem(model, level, score, star);
		MyList.Add(item);
	}

	/// <summary>
	/// Finds the record by position just as GetDataItem does, so level must be the full index;
	/// model is not read. Score and star only rise: a stored 500 with a new 300 stays 500. A
	/// position past the end is ignored.
	/// </summary>
	public void SetNewItem(int model, int level, ulong score, int star)
	{
		int count = MyList.Count;
		if(level < count)
		{
			if(MyList[level].score < score)
			{
				MyList[level].score = score;
			}
			if(MyList[level].star < star)
			{
				MyList[level].star = star;
			}
		}
	}

	/// <summary>
	/// A non-empty fileName becomes this object's file, both for the write and for the check in
	/// InitDataWithFileName.
	/// </summary>
	public bool SaveDataToFile(string fileName = "")
	{
		// The default empty argument keeps the current file names.
		if(string.Empty != fileName)
		{
			shortFileName = fileName;
			filePathName = Application.persistentDataPath + "/" + fileName;
		}
		return CreateNewDataToFile();

	}

	/// <summary>
	/// Returns whether a readable file existed before the call. A missing or unreadable file is
	/// written from the current list.
	/// </summary>
	public bool InitDataWithFileName( )
	{
		
		bool isExist = false;
		isExist = FileIsExistsAtPath(filePathName);
		if(isExist)
		{
			// Reloads from the current file, which SaveDataToFile may have changed since the
			// constructor's load; a failed parse counts as no file, and the current list is
			// written over it.
			if(!LoadDataFromFile())
			{
				isExist = false;
				CreateNewDataToFile();
			}
		}
		else
		{
			CreateNewDataToFile();
		}
		return isExist;
	}

	//===========================================================
	//
	//  存储到文件系统相关函数

	private string UTF8ByteArrayToString(Byte[] characters)
	{
		UTF8Encoding encoding = new UTF8Encoding();
		string constructedString = encoding.GetString(characters);
		return (constructedString);
	}

	private Byte[] StringToUTF8ByteArray(String pXmlString)
	{
		UTF8Encoding encoding = new UTF8Encoding();
		Byte[] byteArray = encoding.GetBytes(pXmlString);
		return byteArray;
	}

	// Serialize an object into an XML string
	private string SerializeObject(object pObject)
	{
		string XmlizedString = null;
		MemoryStream memoryStream = new MemoryStream();
		// The serializer is built for List<dataItem> whatever pObject is, so only that list type
		// can be written.
		XmlSerializer xs = new XmlSerializer(typeof(List<dataItem>));
		XmlTextWriter xmlTextWriter = new XmlTextWriter(memoryStream, Encoding.UTF8);
		xs.Serialize(xmlTextWriter, pObject);
		memoryStream = (MemoryStream)xmlTextWriter.BaseStream;
		XmlizedString = UTF8ByteArrayToString(memoryStream.ToArray());
		return XmlizedString;
	}

	// Reconstruct an object from an XML string
	private object DeserializeObject(string pXmlizedString)
	{
		XmlSerializer xs = new XmlSerializer(typeof(List<dataItem>));
		MemoryStream memoryStream = new MemoryStream(StringToUTF8ByteArray(pXmlizedString));
		XmlReaderSettings settings = new XmlReaderSettings();
		// With no resolver, the reader does not fetch external entities or DTDs referenced in the
		// loaded text.
		settings.XmlResolver = null;
		return xs.Deserialize(XmlReader.Create(memoryStream, settings));
	}

	// Writes the XML text to the file
	private bool CreateNewDataToFile()
	{
		try {
			// Any serialization or EasySave failure is logged and reported as false instead of
			// thrown.
			EasySave.saveString(SerializeObject(MyList), shortFileName);
		} catch (Exception e) {
			Debug.LogError(e.Message);
			return false;
		}
		return true;
	}

	// Reads an XML file
	private bool LoadDataFromFile()
	{
		// loadString runs outside the try, so only parse and cast failures are caught here.
		string XmlizedString = EasySave.loadString(shortFileName);
		try {
			MyList = ((List<dataItem>)DeserializeObject(XmlizedString));
		} catch (Exception e) {
			Debug.LogError(e.Message);
			return false;
		}
		return true;
	}

	/// <summary>
	/// Plain record for XmlSerializer: it needs the public parameterless constructor and writes the
	/// public fields; the get-only properties below are not serialized.
	/// </summary>
	public class dataItem
	{
		public int model;
		public int level;
		public ulong score;
		public int star;
		public DateTime time;
		
		/// <summary>
		/// time is stamped with the current moment; on load the serializer then overwrites the
		/// fields present in the XML.
		/// </summary>
		public dataItem()
		{
			model = 0;
			level = 0;
			score = 0;
			star = 0;
			time = DateTime.Now;
		}
		
		public dataItem(int m, int l, ulong s, int t)
		{
			model = m;
			level = l;
			score = s;
			star = t;
			time = DateTime.Now;
		}

		public int getModel
		{
			get{ return model;}
		}

		public int getLevel
		{
			get{ return level;}
		}

		public ulong getScore
		{
			get{ return score;}
		}

		public int getStar
		{
			get{ return star;}
		}

		public DateTime GetTime
		{
			get{return time;}
		}

		public string Description()
		{
			return "model=" + model + "score=" + score + " level=" + level + " star=" + star;
		}
	}

}
