/*
 * Collects each distinct character of a text asset once, in the order first seen, and writes them
 * to chineseChars.txt while logging each one and then the final count.
 */
using UnityEngine;
using System.IO;
using System.Collections.Generic;

public class CharFinder : MonoBehaviour
{
    public TextAsset file;
    public TextAsset fileOut;
    private static Dictionary<int, int> chars;

    /***********************************************************/
    // Use this for initialization
    /***********************************************************/
    void Start()
    {
        // With no asset assigned, Start returns before the output file is created.
        if (file == null) return;
        // read untill end (max 100000 chars)
        chars = new Dictionary<int, int>();
        StringReader reader = new StringReader(file.text);

        // The path is relative to the process working directory, and FileMode.Create overwrites an
        // existing file.
        Stream str = new FileStream("chineseChars.txt", FileMode.Create);
        StreamWriter sw = new StreamWriter(str);

        // Reads at most 100000 UTF-16 code units, and Read returning -1 at the end stops earlier.
        // A character outside the basic plane arrives as two surrogate units, and each is recorded
        // separately.
        for (int i = 0; i < 100000; ++i)
        {
            // read next character
            int current = reader.Read();
            if (current == -1)
                break;
            // check if we have already found it
            if (chars.ContainsKey(current) == false)
            {
                chars.Add(current, 1);
                char character = (char)current;
                sw.Write(character);
                Debug.Log(character);
            }
        }
        // Closing the writer flushes the buffered text into the file.
        sw.Close();
        Debug.Log("------------");
        Debug.Log(chars.Count);
    }

    /***********************************************************/
    // Update is called once per frame
    /***********************************************************/
    void Update()
    {

    }
}
