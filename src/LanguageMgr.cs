/*
 * Maps integer ids to UI texts, parsing the language file on the first lookup and caching the
 * table after that, so a later change of klanguage is not picked up.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// UI texts by id, read from Resources/Language/&lt;klanguage&gt;.txt (one "id=text" a line).
/// </summary>
public class LanguageMgr : MonoBehaviour
{
    private Dictionary<int, string> m_Strings;

    public string GetString(int iMsg)
    {
        if (m_Strings == null)
        {
            m_Strings = new Dictionary<int, string>();
            Object asset = Resources.Load("Language/" + Globals.It.klanguage);
            foreach (string line in (asset == null ? "" : asset.ToString()).Split('\n'))
            {
                int eq = line.IndexOf('=');
                int id;
                // A line whose text before the first '=' is not an integer is skipped, and a
                // repeated id keeps its last text.
                if (eq > 0 && int.TryParse(line.Substring(0, eq), out id))
                {
                    m_Strings[id] = line.Substring(eq + 1).TrimEnd('\r');
                }
            }
        }
        string text;
        // An unknown id is shown as its own number, so 1203 gives "1203".
        return m_Strings.TryGetValue(iMsg, out text) ? text : iMsg.ToString();
    }
}
