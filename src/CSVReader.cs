using System;
using UnityEngine;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Globalization;

public class CSVReader {
	/// <summary>
	/// The two-character endings come first so "\r\n" splits once instead of leaving an empty line
	/// in between.
	/// </summary>
	private static string LINE_SPLIT_RE = @"\r\n|\n\r|\n|\r";
	/// <summary>
	/// Column names from the header line. This stays null until a text with at least two lines is
	/// parsed, and until then getById answers "-1".
	/// </summary>
	private string[] m_keys;
	private string m_fileName = "";
    private List<Dictionary<string, string>> m_dataList = new List<Dictionary<string, string>>();
    private Dictionary<string, Dictionary<string, string>> m_datadic = new Dictionary<string, Dictionary<string, string>>();		//id as Key
    public CSVReader()
    {

    }
	public CSVReader(string fileName)
	{
		Load(fileName);
	}
    public CSVReader(string fileName, string content)
    {
        LoadContent(fileName, content);
    }
	
	public string FileName
	{
		set { m_fileName = value; }
		get { return m_fileName; }
	}


    public Dictionary<string, Dictionary<string, string>> Datadic
    {
        get { return m_datadic; }
    }

    public List<Dictionary<string, string>> DataList
    {
        get { return m_dataList; }
    }
    /// <summary>
    /// 第一填充值作为key 
    /// </summary>
    public void RefreshDataDic()
    {
        // Rebuilds the id index from scratch. When two rows share a first-column value, the
        // earlier row is kept and the later one is only logged: rows "7#a" and "7#b" leave id "7"
        // pointing at the "7#a" row.
        m_datadic.Clear();
        for (int i = 0; i < m_dataList.Count; i++)
        {
            Dictionary<string, string> temp = m_dataList[i];
            string id_key = m_keys[0];
            string _id = "-1";
            temp.TryGetValue(id_key, out _id);
            Dictionary<string, string> isExsit;
            if (m_datadic.TryGetValue(_id, out isExsit))
            {
                Debug.LogError(m_fileName + " " + id_key +"   "+ _id + "  have added");
            }
            else
            {
                m_datadic.Add(_id, temp);
            }
        }
    }

	/// <summary>
	/// 加载相应的数据文件
	/// </summary>
	/// <param name="fileName">配置表的名字</param>
	public void Load(string fileName)
	{
		m_fileName = fileName;
		Read(m_fileName);
        RefreshDataDic();
	}
    private void LoadContent(string filename,string content)
    {
        m_fileName = filename;
        ReadContent(content);
        RefreshDataDic();
    }

	/// <summary>
	/// 读取文件
	/// </summary>
	/// <param name="file">文件名</param>
	private void Read(string file)
	{
		// A missing asset, or one that is not a TextAsset, leaves the reader empty without any
		// error.
		TextAsset asset = Resources.Load(file) as TextAsset;
		if (asset != null)
		{
			string txt = asset.text;
            ReadContent(txt);
		}
	}
    /// <summary>
    /// 解析txt
    /// </summary>
    /// <param name="txt"></param>
    private void ReadContent(string txt)
    {
        string[] lines = Regex.Split(txt, LINE_SPLIT_RE);
        // With fewer than two lines there is no header, so nothing is read and m_keys keeps its
        // previous value.
        if (lines.Length <= 1)
            return;

        // header
        string[] keys = lines[1].Split('#');
        m_keys = keys;
        // lines
        for (int i = 2; i < lines.Length; i++)
        {
            var values = lines[i].Split('#');
            // Blank lines and rows whose first field is empty are skipped, so they never reach the
            // index.
            if (values.Length == 0 || values[0] == string.Empty)
                continue;

            // mapping
            Dictionary<string, string> data = new Dictionary<string, string>();
            // Columns pair up by position only as far as the shorter side reaches. Header
            // "id#name#hp" with row "5#Bob" gives {id:5, name:Bob} and no hp entry, and any
            // surplus values are dropped.
            for (int j = 0; j < keys.Length && j < values.Length; j++)
            {
                string value = values[j];
                data[keys[j]] = value;
            }
            // Rows are appended without clearing, so parsing a second text adds to the rows
            // already held.
            m_dataList.Add(data);
        }
    }

    public void PrintData()
    {
    }

    
	/// <summary>
	/// 获取数据文件的数量
	/// </summary>
	/// <returns></returns>
	public int num()
	{
		return m_dataList.Count;
	}
    public int keynum()
    {
        return m_keys.Length;
    }
    /// <summary>
    /// 获得值
    /// </summary>
    /// <param name="dataIdx"></param>
    /// <param name="typeName"></param>
    /// <returns></returns>
    public string get(int dataIdx, string typeName)
    {
        string value = "";
        // 设置数据索引，即配置表参数
        if (m_dataList.Count > dataIdx)
        {
            Dictionary<string, string> data = m_dataList[dataIdx];
            // 设置类型，value是当前dataIdx，当前类型才有值
            data.TryGetValue(typeName, out value);
        }
        return value;
    }

    /// <summary>
    /// 获得值
    /// </summary>
    /// <param name="dataIdx"></param>
    /// <param name="typeName"></param>
    /// <returns></returns>
    public int getInt(int dataIdx, string typeName)
    {
        string value = get(dataIdx, typeName);

        // The cell must hold an integer; int.Parse throws on text, on an empty string or on null.
        return int.Parse(value);
    }
    /// <summary>
    /// 获得值
    /// </summary>
    /// <param name="dataIdx"></param>
    /// <param name="typeName"></param>
    /// <returns></returns>
    public float getFloat(int dataIdx, string typeName)
    {
        string value = get(dataIdx, typeName);

        return float.Parse(value, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// 通过属性名和值 同易犯匹配
    /// </summary>
    /// <param name="line"></param>
    /// <param name="value"></param>
    /// <returns></returns>
    public static int ReverseQueryID(CSVReader _instance, string line, string value)
    {
        // Returns the id, as an int, of the first row found whose column equals value, or -1 when
        // no row matches. The id itself must be numeric.
        foreach (KeyValuePair<string, Dictionary<string, string>> data in _instance.Datadic)
        {
            string result = "-1";
            data.Value.TryGetValue(line, out result);
            if (result == value)
            {
                return int.Parse(data.Key);
            }
        }

        return -1;
    }
    /// <summary>
    /// Returns "-1" when no header is loaded, the id is empty or unknown, the column is missing or
    /// the cell is empty. Otherwise it returns the raw cell text.
    /// </summary>
    public string getById(string id,string typeName)
    {
        if (m_keys==null)
        {
            return "-1";
        }
        if (string.IsNullOrEmpty(id))
        {
            return "-1";
        }
        Dictionary<string, string> temp;
        m_datadic.TryGetValue(id, out temp);
        string result = "-1";
        if (temp != null)
        {
            temp.TryGetValue(typeName, out result);
        }
        if (string.IsNullOrEmpty(result))
        {
            result = "-1";
        }

        return result;
    }

    public string getMultiLanById(string id, string typeName)
    {
        if (m_keys == null)
        {
            return "-1";
        }
        Dictionary<string, string> temp;
        m_datadic.TryGetValue(id, out temp);
        string result = "-1";
        if (temp != null)
        {
            temp.TryGetValue(typeName, out result); 
        }
        if (string.IsNullOrEmpty(result))
        {
            result = "-1";
        }
        else
        {
            // A non-empty cell is used as an id into the MultiLanguage table and is read from the
            // column named for the current game language.
            result = MultiLanguage.Instance().getById(result, GameDefine.GamelanDir[GameDefine.GAME_LANGUAGE]);  
        }

        return result;
    }
    public string getIDByString(int dataIdx, string typeName)
    {
        string value = "";
        if (m_dataList.Count >= dataIdx)
        {
            // dataIdx is 1-based here, so dataIdx 1 reads the first data row.
            Dictionary<string, string> data = m_dataList[dataIdx - 1];
            data.TryGetValue(typeName, out value);
        }
        
        if (value == "")
        {
            return "";
        }

        return value;
    }
    /// <summary>
    /// 注意获得的值是否是数字，否则转换会出错崩溃
    /// </summary>
    /// <param name="id"></param>
    /// <param name="typeName"></param>
    /// <returns></returns>
    public int getIntById(string id,string typeName)
    {
        string  s = getById(id,typeName);
        int result = -1;
        try
        {
            // The "-1" sentinel parses to -1, and any non-integer text is swallowed by the catch,
            // so -1 also stands for a failed parse.
            result = int.Parse(s);
        }
        catch
        {
        }
        return result;
    }
    public float getFloatById(string id, string typeName)
    {
        string s = getById(id, typeName);
        float result = -1f;
        // On failure TryParse sets result to 0, so unparsable text returns 0 rather than -1 and is
        // logged. AllowThousands lets "1,000" read as 1000.
        if (!float.TryParse(s, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out result))
        {
            Debugger.Log(id + " " + typeName + " " + result);
        }
        return result;
    }

    public string[] getArrayById(string id, string typeName)
    {
        string result = getById(id, typeName);

        // A missing value becomes an empty array, and so does a cell that holds a literal "-1".
        // Otherwise "1|2|3" splits into three strings.
        if (result == "-1")
        {
            return new string[0];
        }
        else
        {
            return result.Split('|');
        }
    }

    public Vector3 GetVect3ById(string id, string typeName)
    {
        string[] vect3Str = getArrayById(id, typeName);
        // A vector is built only from exactly three parts: "0|1.5|-2" gives (0, 1.5, -2). Any
        // other count returns Vector3.zero.
        if (vect3Str.Length == 3)
        {
            Vector3 vect3 = new Vector3(float.Parse(vect3Str[0], CultureInfo.InvariantCulture), float.Parse(vect3Str[1], CultureInfo.InvariantCulture), float.Parse(vect3Str[2], CultureInfo.InvariantCulture));
            return vect3;
        }
        
        return Vector3.zero;

    }

}
