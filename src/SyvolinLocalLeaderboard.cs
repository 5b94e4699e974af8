/*
 * Keeps a ranked, size-capped list of score records and stores it as XML text through EasySave.
 * Construction picks the file name and cap, turns on EasySave encryption, then either loads the
 * existing file or fills the list with blank records and writes it out. The add methods append a
 * record, sort by score from highest to lowest and trim the tail back to the cap, so the list
 * stays ordered for GetRankWithScore and GetScoreByIndex. Changes stay in memory until
 * SaveDataToFile serializes the whole list again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using System.Text;
using UnityEngine;

public class SyvolinLocalLeaderboard//的记录对象
{
    /// <summary>
    /// Full path under persistentDataPath, used only for the existence check; EasySave reads and
    /// writes by shortFileName.
    /// </summary>
    string filePathName;
    string shortFileName;
    /// <summary>
    /// The constructors overwrite this default before any loading.
    /// </summary>
    int maxRecordCount=20;//缺省保留得分的前20名
    /// <summary>
    /// XmlSerializer round-trips entries through the public properties below and needs the
    /// parameterless constructor to rebuild them on load.
    /// </summary>
    public class LeaderboardItemRecord////单条纪录结构
    {
        ulong userScore;//整数玩家得分
        int currentLevel;
        string userName;//名字
        DateTime submitTime;//记录时间

        public LeaderboardItemRecord()
        {
            userScore = 0;
            userName = string.Empty;
            submitTime = System.DateTime.Now;
        }

        public LeaderboardItemRecord(ulong score, string name)
        {
            userScore = score;
            userName = name;
            submitTime = System.DateTime.Now;
        }
        /// <summary>
        /// Only this constructor sets currentLevel; the others leave it at 0.
        /// </summary>
        public LeaderboardItemRecord(ulong score, int level)
        {
            userScore = score;
            userName = "Shark";
            currentLevel = level;
            submitTime = System.DateTime.Now;
        }

        public string Description()
        {
            return "score=" + userScore + " name=" + userName + " time=" + submitTime;
        }

        #region getter setter Methods
        public ulong UserScore
        {
            get
            {
                return userScore;
            }
            set
            {
                userScore = value;
            }
        }
        public int CurrentLevel
        {
            get
            {
                return currentLevel;
            }
            set
            {
                currentLevel = value;
            }
        }

        public string UserName
        {
            get
            {
                return userName;
            }
            set
            {
                userName = value;
            }
        }
        public DateTime SubmitTime
        {
            get
            {
                return submitTime;
            }
            set
            {
                submitTime = value;
            }
        }
        #endregion
    };
// Sub class - IComparer
public class IComparerItemRecord : IComparer<LeaderboardItemRecord> 
{
    /// <summary>
    /// Compares b against a, so higher scores sort first and index 0 is first place.
    /// </summary>
    public int Compare(LeaderboardItemRecord a, LeaderboardItemRecord b)
    {
        return b.UserScore.CompareTo(a.UserScore);
    }    
}
    private List<LeaderboardItemRecord> myList = new List<LeaderboardItemRecord>();
    #region getter setter Methods
    public List<LeaderboardItemRecord> MyList
    {
        get
        {
            return myList;
        }
        set
        {
            myList = value;
        }
    }
    #endregion
    /// <summary>
    /// Pads the list with maxRecordCount zero-score records, so a fresh board is already full: with
    /// a cap of 20, a new score of 0 then ranks -1 while any positive score ranks 0.
    /// </summary>
    void InitMyList()
    {
        for (int i=0;i< maxRecordCount;i++) //缺省最多保留20条纪录
        {
            MyList.Add( new LeaderboardItemRecord());///先准备一个空文件
        }
    }

    bool FileIsExistsAtPath(string fullFilePathName)
    {
        FileInfo fi = new FileInfo(fullFilePathName);
        if (fi.Exists)
        {
            return true;
        }
        return false;
    }

    //写一个新的成绩
    public void AddNewRecord(ulong score, string name = "")
    {
        LeaderboardItemRecord p = new LeaderboardItemRecord(score, name);
        MyList.Add(p);
        MyList.Sort(new IComparerItemRecord());//降序排序
        // RemoveRange drops every entry past the cap: with 20 kept and one added, Count is 21 and
        // RemoveRange(20, 1) removes the lowest score.
        if (MyList.Count > maxRecordCount) //如果数据超过了20个最大存储，简单处理把最后面的记录删除
        {
            int cnt = MyList.Count;
            MyList.RemoveRange(maxRecordCount, cnt - maxRecordCount);//删除一个区间
        }
    }

    //写一个新的成绩
    public void AddNewRecord(ulong score, int level)
    {
        // Same flow as the name overload, but the record keeps the level and a fixed name.
        LeaderboardItemRecord p = new LeaderboardItemRecord(score, level);
        MyList.Add(p);
        MyList.Sort(new IComparerItemRecord());//降序排序
        if (MyList.Count > maxRecordCount) //如果数据超过了20个最大存储，简单处理把最后面的记录删除
        {
            int cnt = MyList.Count;
            MyList.RemoveRange(maxRecordCount, cnt - maxRecordCount);//删除一个区间
        }
    }

    //删除一个纪录
    public void DeleteRecordById(int id)
    {
        // An out-of-range id removes nothing, but the list is still re-sorted.
        if (id < MyList.Count)
        {
            MyList.RemoveAt(id);
        }
        MyList.Sort(new IComparerItemRecord());//降序排序
    }
    //给出积分，返回排名，返回-1时表示没有进入榜
    public int GetRankWithScore(ulong score)
    {
        // Returns the first position whose stored score is strictly lower, so a tie ranks after
        // the equal scores already on the board: for 500, 300, 300 a new 300 ranks 3 and a 400
        // ranks 1.
        for (int i=0,cnt = MyList.Count;  i< cnt;++i)
        {
            if (score > MyList[i].UserScore) return i;
        }
        // A score below every entry still ranks at the end while the board has room; on a full
        // board it gets -1.
        if (MyList.Count < maxRecordCount) return MyList.Count;
        return  -1;///没进榜
    }
    //给出名次的索引（0开始），返回分数
    //如果找不到的话返回0
    public ulong GetScoreByIndex(int index)//INDEX 从0开始
    {
        ulong s = 0;
        // A null list or an index that is negative or past the end yields 0, which looks the same
        // as a stored score of 0.
        if (null != MyList && index >= 0 && index < MyList.Count)
        {
            s = MyList[index].UserScore;
            Debug.Log("Score1=" + s);
        }
        else
        {
            Debug.Log("Score2=" + s);
            s=0;
        }

        return s;
    }

    //主动将数据保存起来（如果更改了保存的内容）
    public bool SaveDataToFile(string fileName="")//如果更改了保存的内容，则需要保存
    {
        // An empty name keeps the file set earlier; another name becomes this board's file.
        if (string.Empty != fileName)//当前使用在外部指定的名字
        {
            shortFileName = fileName;
            // Later loads and saves on this object use the new name.
            filePathName = Application.persistentDataPath + "/" + fileName;
        }
        return CreateNewDataToFile();
    }


    #region Default Methods  
    //使用之前先调用构造函数
    public SyvolinLocalLeaderboard()
    {
        filePathName = Application.persistentDataPath + "/data.dat";
        shortFileName = "data.dat";
        maxRecordCount = 20;

        // These EasySave settings are static members, so each construction sets them again before
        // InitDataWithFileName reads or writes.
        EasySave.encryptionOn = true; //数据加密
        EasySave.encryptionPassword = Const.FILE_ENCRYPT_PASSWD; //设置密码
        InitDataWithFileName();
    }

    public SyvolinLocalLeaderboard(string fileName, int maxItemCount = 20)
    {
        // The cap is set before loading, so a loaded file longer than the cap keeps all its
        // records until the next add trims them.
        maxRecordCount = maxItemCount;
        shortFileName = fileName;
        filePathName = Application.persistentDataPath + "/" + fileName;

        EasySave.encryptionOn = true; //数据加密
        EasySave.encryptionPassword = Const.FILE_ENCRYPT_PASSWD; //设置密码
        InitDataWithFileName();
    }
    //通过文件名初始化数据
    private bool InitDataWithFileName() 
    {
        // Returns whether the file existed, not whether loading worked.
        bool fileExists = false;
        //使用EasySave,无论写入读取
        fileExists = FileIsExistsAtPath(filePathName);
        if(fileExists==true)
        {
            if (false == LoadDataFromFile()) //如果加载不成功
            {
                // A failed load leaves the list as the empty one from its initializer, so the file
                // is rewritten with no records.
                CreateNewDataToFile();
            }
        }
        else
        {
            // Blank records are added before the first write, so a new file already holds
            // maxRecordCount entries.
            InitMyList();
            CreateNewDataToFile();
        }
        return fileExists;
    }

    //给出新数据，创建新的文件，保存数据，或都替换原始的数据 
    private bool CreateNewDataToFile()
    {
        // Any serialization or EasySave exception is logged and turned into false.
        try
        {
            Debug.Log("MyList c:" + MyList.Count);
            string xmlText = SerializeObject(MyList);
            Debug.Log("Save:" + xmlText);
            EasySave.saveString(xmlText, shortFileName);
        }
        catch (Exception e)
        {
            Debug.LogError(e.Message);
            return false;
        }
        return true;
    }

    //将数据加载到 列表类 中
	private bool LoadDataFromFile()
	{
        // The read happens before the try; only deserialization and the cast are caught below.
        string xmlText = EasySave.loadString(shortFileName);//使用Decrypt string
        try
        {
            // Replaces the whole list object with the one read from the file; it is not re-sorted
            // or trimmed here.
            MyList = (List<LeaderboardItemRecord>)DeserializeObject(xmlText);
        }
        catch (Exception e)//安全起见，所有异常都会导致返回False
        {
            Debug.LogError(e.Message);
            return false;
        }
		return true;
	}
    #endregion
    #region XML Util Methods
    private string UTF8ByteArrayToString(byte[] characters) 
	{
		
		UTF8Encoding encoding = new UTF8Encoding();
		string constructedString = encoding.GetString(characters);
		return (constructedString);
	}

	private byte[] StringToUTF8ByteArray(string pXmlString) 
	{
		
		UTF8Encoding encoding = new UTF8Encoding();
		byte[] byteArray = encoding.GetBytes(pXmlString);
		return byteArray;
	}

	private string SerializeObject(object pObject) 
	{
		string XmlizedString = null;
		MemoryStream memoryStream = new MemoryStream();
		// The serializer is built for the list type whatever pObject is, so only a
		// List<LeaderboardItemRecord> serializes.
		XmlSerializer xs = new XmlSerializer(typeof(List<LeaderboardItemRecord>));

		XmlTextWriter xmlTextWriter = new XmlTextWriter(memoryStream, Encoding.UTF8);
		xs.Serialize(xmlTextWriter, pObject);
		memoryStream = (MemoryStream)xmlTextWriter.BaseStream;
		XmlizedString = UTF8ByteArrayToString(memoryStream.ToArray());
		return XmlizedString;
	}

	// Here we deserialize it back into its original form
	private object DeserializeObject(string pXmlizedString) 
	{
		XmlSerializer xs = new XmlSerializer(typeof(List<LeaderboardItemRecord>));
		MemoryStream memoryStream = new MemoryStream(StringToUTF8ByteArray(pXmlizedString));
		XmlTextReader xmlTextReader = new XmlTextReader(memoryStream);
		// A null resolver stops the reader from fetching any external resource the XML refers to.
		xmlTextReader.XmlResolver = null;
		return xs.Deserialize(xmlTextReader);
	}
    #endregion
}
