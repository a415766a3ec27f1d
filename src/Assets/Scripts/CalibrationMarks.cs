/*
 * Loads calibration score tables, keyed by test name and then result name, each a list of floats,
 * and keeps them saved in PlayerPrefs. On Start the saved "Marks" string is parsed. If that string
 * is missing or fails to parse, the bundled "Marks" XML resource is read instead and written back
 * as a string straight away. SetMark changes one value and re-serializes the whole table, so
 * PlayerPrefs keeps mirroring the static Marks. The object survives scene loads, and test
 * controllers read their mark arrays through Instance.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Xml;
using System;
using System.Globalization;
using System.Text;

public class CalibrationMarks : MonoBehaviour {

    /// <summary>
    /// Static, so the table outlives any one instance; GetMarks hands the lists out by reference.
    /// </summary>
    public static Dictionary<string, Dictionary<string, List<float>>> Marks = new Dictionary<string, Dictionary<string, List<float>>>();
    public static CalibrationMarks Instance;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        // An empty result also covers a missing key, since GetString then returns "".
        if(string.IsNullOrEmpty(PlayerPrefs.GetString("Marks")))
        {
            ReadFromXML();
            ConvertToString();
        }
        else
        {
            ConvertFromString();
            // ConvertFromString leaves Marks empty on any malformed line, so a corrupt save falls
            // back to the XML defaults.
            if (Marks.Count == 0)
            {
                ReadFromXML();
                ConvertToString();
            }
        }

        DontDestroyOnLoad(gameObject);
    }

    public List<float> GetMarks(string test, string result)
    {
        // Throws KeyNotFoundException for an unknown test or result name.
        return Marks[test][result];    
    }

    public void SetMark(string test, string result, int index, float value)
    {
        Marks[test][result][index] = value;
        // The full table is written back after every single edit.
        ConvertToString();
    }

    void ReadFromXML()
    {
        TextAsset text = (TextAsset)Resources.Load("Marks");
        XmlDocument marksXML = new XmlDocument();
        marksXML.LoadXml(text.text);
        
        // Index 1 takes the document's second child node as the root. Each of its children is one
        // test, and each grandchild is one result whose text holds semicolon-separated numbers, so
        // "0.5;1;1.5" gives three marks.
        foreach(XmlNode test in marksXML.ChildNodes[1].ChildNodes)
        {
            Dictionary<string, List<float>> testResult = new Dictionary<string, List<float>>();
            foreach(XmlNode node in test.ChildNodes)
            {
                List<float> results = new List<float>();
                foreach(string result in node.InnerText.Split(';'))
                {
                    results.Add(float.Parse(result, CultureInfo.InvariantCulture));
                }
                testResult.Add(node.Name, results);
            }
            // Add throws on a repeated test name.
            Marks.Add(test.Name, testResult);
        }
    }

    public static void ConvertToString()
    {
        StringBuilder builder = new StringBuilder();
        foreach (KeyValuePair<string, Dictionary<string, List<float>>> test in Marks)
        {
            foreach (KeyValuePair<string, List<float>> result in test.Value)
            {
                // Each result becomes one line "test|result|v1;v2;...", so test and result names
                // must not contain '|' or a newline.
                builder.Append(test.Key).Append('|').Append(result.Key).Append('|');
                for (int i = 0; i < result.Value.Count; i++)
                {
                    if (i > 0)
                    {
                        builder.Append(';');
                    }
                    // "R" with the invariant culture keeps each float exact and writes '.' as the
                    // decimal point in every locale.
                    builder.Append(result.Value[i].ToString("R", CultureInfo.InvariantCulture));
                }
                builder.Append('\n');
            }
        }
        PlayerPrefs.SetString("Marks", builder.ToString());
    }
    public static void ConvertFromString()
    {
        string test = PlayerPrefs.GetString("Marks");
        Dictionary<string, Dictionary<string, List<float>>> marks = new Dictionary<string, Dictionary<string, List<float>>>();
        // Empty lines, such as the one after the final newline, are skipped.
        foreach (string line in test.Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries))
        {
            string[] parts = line.Split('|');
            // A line without exactly three parts discards every mark read so far.
            if (parts.Length != 3)
            {
                Marks = new Dictionary<string, Dictionary<string, List<float>>>();
                return;
            }
            List<float> results = new List<float>();
            // An empty value part gives an empty list rather than a parse failure.
            if (parts[2].Length > 0)
            {
                foreach (string value in parts[2].Split(';'))
                {
                    float parsed;
                    if (!float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out parsed))
                    {
                        Marks = new Dictionary<string, Dictionary<string, List<float>>>();
                        return;
                    }
                    results.Add(parsed);
                }
            }
            if (!marks.ContainsKey(parts[0]))
            {
                marks.Add(parts[0], new Dictionary<string, List<float>>());
            }
            // A repeated test/result pair overwrites the earlier line.
            marks[parts[0]][parts[1]] = results;
        }
        // Marks is replaced only after every line has parsed.
        Marks = marks;
    }

}
