/*
 * Reads a Resources text asset line by line and stores each line in csvDatas as an array of
 * comma-separated fields, discarding earlier contents.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class CSVReader : MonoBehaviour
{
    // CSV
    public List<string[]> csvDatas = new List<string[]>();
    public void CSVRead(string FileName) {
        csvDatas.Clear();
        StringReader reader = new StringReader((Resources.Load(FileName) as TextAsset).text);
	    while (reader.Peek() > -1) {
		    string line = reader.ReadLine();
		    csvDatas.Add(line.Split(','));
	    }
    }
}
