/*
 * Reads each CSV file name through a CSVReader only once and caches the reader by that name until
 * Clear.
 */
using System.Collections.Generic;

public class ConfigManager
{
	static Dictionary<string, CSVReader> csvCache = new Dictionary<string, CSVReader>();
	public static Dictionary<string, CSVReader>  CsvCache
	{
		get
		{
			return csvCache;
		}
	}

	static public CSVReader GetCsvData(string csvfile)
	{
		CSVReader o;
		var bRet = csvCache.TryGetValue (csvfile, out o);
		// Built only on a cache miss, so a repeated name never reaches Add twice.
		if (!bRet) 
		{
			o = new CSVReader (csvfile);

			csvCache.Add (csvfile, o);
		}

		return o;
	}

	static public void Clear()
	{
		csvCache.Clear ();
	}
}
