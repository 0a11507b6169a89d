/*
 * Filters banned words and builds random names, as a MonoBehaviour whose last Awake sets the
 * static instance. On Android, Start copies badwords.txt from the APK assets to persistent storage
 * if no copy exists, then loads it; in the Windows editor it loads the persistent copy directly.
 * LoadDictionary normalises each line with ToDBC, sorts and de-duplicates the lines, and files
 * each word's remainder under its first char. Filter, IsBadwordHere and GetBadwordHere scan text
 * char by char and call Check, sharing cursor, nextCursor and wordlenght with it, so one scan must
 * end before the next begins.
 */
using UnityEngine;
using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using System.IO;

public class WordsFilter : MonoBehaviour
{
    /// <summary>
    /// Persistent path of badwords.txt, set in Awake; LoadDictionary reads only this file.
    /// </summary>
    string txtPath = string.Empty;           

    string dictionaryPath = string.Empty;
    public string DictionaryPath
    {
        get { return dictionaryPath; }
        set { dictionaryPath = value; }
    }

    /// <summary>
    /// Text under scan; Check reads both it and its ToDBC form.
    /// </summary>
    string sourctText = string.Empty;
    public string SourctText
    {
        get { return sourctText; }
        set { sourctText = value; }
    }

    List<string> illegalWords = new List<string>(); //非法词汇
    public List<string> IllegalWords
    {
        get { return illegalWords; }
    }

    static Comparison<string> kh;
    /// <summary>
    /// Indexed by the code of a word's first char after ToDBC; e.g. "bad" and "ban" both land in
    /// slot 'b' as "ad" and "an".
    /// </summary>
    WordGroup[] MEMORYLEXICON = new WordGroup[65535];

    public static WordsFilter instance;

    /// <summary>
    /// Set only once the persistent badwords.txt exists; while it is false, every filter call
    /// passes the text through.
    /// </summary>
    bool isInitDone = false;                  //是否加载完毕 

    /// <summary>
    /// Index of the char whose word group is being tried; it moves one step per scanned char and
    /// jumps past each masked match.
    /// </summary>
    int cursor; 
    int wordlenght = 0;
    int nextCursor = 0;
    void Awake()
    {
        txtPath = GetWriteToTxtPath();
        instance = this;
    }

    /// <summary>
    /// Only Android and the Windows editor load the dictionary; elsewhere isInitDone stays false.
    /// </summary>
    void Start()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            StartCoroutine(LoadBadWordTxt());
        }
        else if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            LoadDictionary();
        }
    }
    /// <summary>
    /// 随机名字
    /// </summary>
    string[] randomNameTxtPath = new string[] { "part1.txt", "part2.txt", "part3.txt" };
    Dictionary<string, string[]> randomNameDic = new Dictionary<string, string[]>();
    /// <summary>
    /// Joins one random line from each of the three name parts, in order; a part that is not loaded
    /// or empty is logged and skipped, so the result can be shorter or empty.
    /// </summary>
    public string GetRandomName()
    {
        string res = string.Empty;
        for (int i = 0; i < randomNameTxtPath.Length; i++)
        {
            if (!randomNameDic.ContainsKey(randomNameTxtPath[i]))
            {
                Debug.LogError(randomNameTxtPath[i] + "随机名字库尚未初始化");
                continue;
            }
            string[] array = randomNameDic[randomNameTxtPath[i]];
            if (array.Length <= 0)
            {
                Debug.LogError(randomNameTxtPath[i] + "随机名字库无内容");
                continue;
            }
            res += array[UnityEngine.Random.Range(0, array.Length)];
        }
        return res;
    }

    IEnumerator LoadBadWordTxt()
    {
        // WWW reads the file from inside the APK through the jar:file URL.
        WWW www = new WWW(GetBadWordTxtPath());
        yield return www;

        if (string.IsNullOrEmpty(www.error) && www.isDone)
        {
            // The asset is copied only when no persistent copy exists, so an existing copy is kept
            // even if the packaged list differs.
            if (!File.Exists(txtPath))
            {
                File.WriteAllText(txtPath, www.text);
            }
            yield return new WaitForSeconds(1f);
            LoadDictionary();
        }
        else
        {
            isInitDone = false;
            DebugGame.LogError("txt加载失败:" + GetBadWordTxtPath() + "/n" + www.error);
        }
    }

    IEnumerator LoadTxt(string filename)
    {
        // Same copy-once pattern as LoadBadWordTxt, for a name part file whose lines then go into
        // randomNameDic.
        string writePath = GetWritePath(filename);
        WWW www = new WWW(GetTxtPath(filename));
        yield return www;

        if (string.IsNullOrEmpty(www.error) && www.isDone)
        {
            if (!File.Exists(writePath))
            {
                File.WriteAllText(writePath, www.text);
            }
            yield return new WaitForSeconds(1f);

            LoadTxtToArray(filename);
        }
        else
        {
            DebugGame.LogError("txt加载失败:" + GetTxtPath(filename) + "/n" + www.error);
        }
    }

    string GetWriteToTxtPath()
    {
        string path = Application.persistentDataPath + "/badwords.txt";
        return path;
    }

    string GetBadWordTxtPath()
    {
        // In this URL the APK file is dataPath, and '!/assets/' points inside it.
        string path = "jar:file://" + Application.dataPath + "!/assets/";
        if (path != string.Empty)
        {
            path += ("badwords.txt");
        }
        return path;
    }

    string GetWritePath(string filename)
    {
        string path = Application.persistentDataPath + "/" + filename;
        return path;
    }
    string GetTxtPath(string filename)
    {
        string path = "jar:file://" + Application.dataPath + "!/assets/";
        if (path != string.Empty)
        {
            path += (filename);
        }
        return path;
    }
    /// <summary>
    /// U+4E00 to U+9FA5 is the common block of CJK unified ideographs.
    /// </summary>
    bool isCHS(char character)
    {
        int i = (int)character;
        if (i >= 0x4E00 && i <= 0x9FA5)
            return true;
        return false;
    }
    bool isNum(char character)
    {
        int i = (int)character;
        if (i >= 48 && i <= 57)
            return true;
        return false;
    }
    bool isAlphabet(char character)
    {
        int i = (int)character;
        if ((i >= 97 && i <= 122) || (i >= 65 && i <= 90))
            return true;
        return false;
    }

    /// <summary>
    /// Ideographic space U+3000 becomes a normal space and full-width forms U+FF01 to U+FF5E shift
    /// down by 0xFEE0 to ASCII, then everything is lower-cased; e.g. full-width 'Ａ' (65313) becomes
    /// 'A' (65) and then 'a'.
    /// </summary>
    string ToDBC(string input)
    {
        char[] c = input.ToCharArray();
        for (int i = 0; i < c.Length; i++)
        {
            if (c[i] == 12288)
            {
                c[i] = (char)32;
                continue;
            }
            if (c[i] > 65280 && c[i] < 65375)
                c[i] = (char)(c[i] - 65248);
        }
        return new string(c).ToLower();
    }

    void LoadTxtToArray(string filename)
    {
        if (File.Exists(GetWritePath(filename)))
        {
            string[] txt = File.ReadAllLines(GetWritePath(filename), Encoding.Default);

            // Loading a part again replaces its lines.
            if (randomNameDic.ContainsKey(filename))
            {
                randomNameDic[filename] = txt;
            }
            else
            {
                randomNameDic.Add(filename, txt);
            }
        }
    }

    private void LoadDictionary()
    {
        if (File.Exists(txtPath))
        {
            isInitDone = true;

            List<string> destList = new List<string>();
            // The table is cleared first so a reload does not stack old words.
            Array.Clear(MEMORYLEXICON, 0, MEMORYLEXICON.Length);

            string[] words = File.ReadAllLines(txtPath, Encoding.Default);
            Debug.Log("words.Length = " + words.Length);
            foreach (var item in words)
            {
                string str = ToDBC(item);
                destList.Add(str);
            }
            //sort
            Comparison<string> comparison = (key1, key2) =>
            {
                return key1.CompareTo(key2);
            };
            // Sorting puts equal strings next to each other, which the backward pass below relies
            // on to drop duplicates.
            destList.Sort(comparison);

            //去除重复
            for (int i = destList.Count - 1; i > 0; i--)
            {
                if (destList[i].ToString() == destList[i - 1].ToString())
                    destList.RemoveAt(i);
            }
            foreach (string item in destList)
            {
                if (item.Length > 0)
                {
                    WordGroup gp = MEMORYLEXICON[(int)item[0]];
                    if (gp == null)
                    {
                        gp = new WordGroup();
                        MEMORYLEXICON[(int)item[0]] = gp;
                    }
                    // Only the remainder after the first char is stored; a one-char word stores an
                    // empty string.
                    gp.Add(item.Substring(1));
                }
            }
        }
    }

    /// <summary>
    /// Tries to match blackWord against the text starting right after cursor. Characters that are
    /// not CJK ideographs, digits or ASCII letters are skipped between letters, so "f.o.o" still
    /// matches. wordlenght ends up as the number of source chars covered after cursor, skipped
    /// chars included. The comparison uses the ToDBC form of the source text, so case and width
    /// do not matter.
    /// </summary>
    bool Check(string blackWord)
    {
        wordlenght = 0;
        // Matching starts after cursor, since the group lookup already matched the char at cursor.
        nextCursor = cursor + 1;

        bool rightCheck = false;
        string dbcText = ToDBC(sourctText);

        int s = 0;
        for (int i = 0; i < blackWord.Length; i++)
        {
            int nextOffset = 0;

            if (nextCursor >= sourctText.Length)
            {
                break;
            }
            // Skips separators, counting each one, until a letter, digit or CJK char appears or
            // the text ends.
            for (int j = nextCursor; j < sourctText.Length; j++)
            {
                if (!isCHS(dbcText[j]) && !isNum(dbcText[j]) && !isAlphabet(dbcText[j]))
                {
                    nextOffset++;
                    if ((nextCursor + nextOffset) >= sourctText.Length)
                        break;
                    wordlenght++;
                }
                else
                    break;
            }
            // Running out of text stops the match; s then decides the result below.
            if ((nextCursor + nextOffset) >= sourctText.Length)
                break;
            if (blackWord[i] == dbcText[nextCursor + nextOffset])
            {
                // s keeps the last matched index of blackWord.
                s = i;
                rightCheck = true;
            }
            else
            {
                rightCheck = false;
                break;
            }
            nextCursor += (1 + nextOffset);
            wordlenght++;
        }
        // A match that stops before the last char of blackWord fails; e.g. stored word "ad"
        // (remainder "d") against "a.d" at cursor 0: '.' is skipped, 'd' matches at index 2, s is
        // 0, and Check returns true with wordlenght 2.
        if (s != blackWord.Length - 1)
            rightCheck = false;
        return rightCheck;
    }

    /// <summary>
    /// Returns checktext unchanged until loading is done, and an empty string for empty input.
    /// </summary>
    public string Filter(string checktext, char replaceChar)
    {
        if (!isInitDone)
            return checktext;
        ResetData();
        sourctText = checktext;
        if (sourctText != string.Empty)
        {
            // Masking works on a copy, so Check keeps reading the unmasked source.
            char[] replacedText = sourctText.ToCharArray();
            
            for (int i = 0; i < SourctText.Length; i++)
            {
                // ToDBC runs on the whole text for every position; Check compares in the same form.
                WordGroup gp = MEMORYLEXICON[(int)ToDBC(SourctText)[i]];
                if (gp != null)
                {
                    for (int j = 0; j < gp.Count(); j++)
                    {

                        string str = gp.GetWord(j);
                        // An empty remainder means a one-character banned word. wordlenght is reset
                        // first, so only the current char gets masked.
                        wordlenght = 0;
                        if (str.Length == 0 || Check(str))
                        {
                            string replaceString = string.Empty;
                            // Masks the char at cursor plus the wordlenght chars Check covered;
                            // e.g. "a.d" matching "ad" gives wordlenght 2, so 3 chars become
                            // replaceChar.
                            for (int k = 0; k < wordlenght + 1; k++)
                            {
                                replaceString += replacedText[k + cursor];
                                replacedText[k + cursor] = replaceChar;
                            }
                            
                            // cursor and i jump past the masked span together, so it is not
                            // scanned again.
                            cursor = cursor + wordlenght;
                            i += wordlenght;
                            // A multi-char match stops trying this group; after a one-char match
                            // (wordlenght 0) the group's other words are still tried at the same
                            // cursor.
                            if (wordlenght > 0)
                                break;
                        }
                    }
                }
                // cursor moves with i, so Check always starts from the char being scanned.
                cursor++;
            }
            return new string(replacedText);
        }
        return string.Empty;
    }

    /// <summary>
    /// Returns true at the first multi-char match; unlike Filter, it ignores one-char words, whose
    /// remainder is empty.
    /// </summary>
    public bool IsBadwordHere(string checktext)
    {
        if (!isInitDone)
            return false;
        ResetData();
        sourctText = checktext;
        if (sourctText != string.Empty)
        {
            char[] replacedText = sourctText.ToCharArray();
            
            for (int i = 0; i < SourctText.Length; i++)
            {
                WordGroup gp = MEMORYLEXICON[(int)ToDBC(SourctText)[i]];
                if (gp != null)
                {
                    for (int j = 0; j < gp.Count(); j++)
                    {
                        string str = gp.GetWord(j);
                        if (str.Length > 0 && Check(str))
                        {
                            return true;
                        }
                    }
                }
                cursor++;
            }
        }
        return false;
    }

    /// <summary>
    /// Returns the first match as the scanned char plus the stored remainder, e.g. 'a' + "d" =
    /// "ad"; the first char comes from the original text, separators are left out, and one-char
    /// words are ignored.
    /// </summary>
    public string GetBadwordHere(string checktext)
    {
        if (!isInitDone)
            return string.Empty;
        ResetData();
        sourctText = checktext;
        if (sourctText != string.Empty)
        {
            char[] replacedText = sourctText.ToCharArray();
            
            for (int i = 0; i < SourctText.Length; i++)
            {
                WordGroup gp = MEMORYLEXICON[(int)ToDBC(SourctText)[i]];
                if (gp != null)
                {
                    for (int j = 0; j < gp.Count(); j++)
                    {

                        string str = gp.GetWord(j);
                        if (str.Length > 0 && Check(str))
                        {
                            return SourctText[i] + gp.GetWord(j);
                        }
                    }
                }
                cursor++;
            }
        }
        return string.Empty;
    }

    /// <summary>
    /// Each scan starts at cursor 0, so Check state from the previous call does not carry over.
    /// </summary>
    void ResetData()
    {
        cursor = 0;
        wordlenght = 0;
        nextCursor = 0;
    }
}
/// <summary>
/// Holds the remainders of the words sharing one first char, in the sorted order LoadDictionary
/// adds them.
/// </summary>
class WordGroup
{
    List<string> groupList;
    public WordGroup()
    {
        groupList = new List<string>();
    }
    public void Add(string word)
    {
        groupList.Add(word);
    }
    public int Count()
    {
        return groupList.Count;
    }
    public string GetWord(int index)
    {
        return groupList[index];
    }
}
