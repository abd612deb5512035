/*
 * Static helpers that prepare right-to-left text for Unity UI through RTL.Convert. ReArrange cuts
 * a string into plain runs and whole <color>…</color> spans, converts each piece and stacks the
 * pieces in reverse order. TagCheck and Trim cut text at tags, then swap each "<color=#" opening
 * tag with the piece two places after it. TagCheck pads every tag with spaces, and Trim trims the
 * text that comes before a closing tag. SetDummyText lays a converted copy over an InputField's
 * own text, which it hides. The methods share no state.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Text;
using System.Collections.Generic;

using RTLService;

public class ArabicSwitcher : MonoBehaviour
{
    public static string ReArrange(string strSource)
    {
        int tmpPointer = 0;
        List<string> pStringList = new List<string>();

        for (int i = 0; i < strSource.Length; ++i)
        {
            // Only a '<' with more than 7 characters after it is considered, so the 7-character
            // window taken next always fits inside the string.
            if (strSource[i].CompareTo('<') == 0 && strSource.Length > i + 7)
            {
                string strTmp = strSource.Substring(i, 7);
                if (strTmp.Contains("<color"))
                {
                    // Flushes the plain text between the end of the previous span and this tag.
                    // Text before a tag at index 0 never exists, hence the i > 0 test.
                    if (i > 0 && tmpPointer < i)
                    {
                        pStringList.Add(strSource.Substring(tmpPointer, i - tmpPointer));
                    }

                    for (int j = i + 1; j < strSource.Length; ++j)
                    {
                        // Looks for the first "</color>" after the opening tag; the >= test lets a
                        // closing tag that ends exactly at the end of the string still match.
                        if (strSource[j].CompareTo('<') == 0 && strSource.Length >= j + 8)
                        {
                            string strEndTag = strSource.Substring(j, 8);
                            if (strEndTag.Contains("</color>"))
                            {
                                // Takes the whole span through the '>' of "</color>", which sits
                                // at j + 7. For "<color=#f00>ab</color>" the closing tag starts at
                                // j = 14, so the length is 14 + 7 - 0 + 1 = 22, the full string.
                                pStringList.Add(strSource.Substring(i, j + 7 - i + 1));
                                tmpPointer = j + 7 + 1;
                                // Moves i onto the closing '>' so that the loop's ++i resumes
                                // scanning just after the span.
                                i = j + 7;

                                break;
                            }
                        }
                    }
                }
            }
        }
        // With no color span found, the whole string is converted in one piece.
        if(pStringList.Count > 0)
        {
            StringBuilder newString = new StringBuilder();

            for (int i = 0; i < pStringList.Count; ++i)
            {
                // Inserting at 0 reverses the order of the pieces: pieces A, B, C come out as C,
                // B, A, each converted separately so that the tags stay intact.
                newString.Insert(0, RTL.Convert(pStringList[i], RTL.NumberFormat.English, false));
            }
            return newString.ToString();
        }
        else
            return RTL.Convert(strSource, RTL.NumberFormat.English, false);
    }

    /// <summary>
    /// Splits the text into alternating tag and text pieces, moves each opening color tag to after
    /// its text, and pads the tags with spaces.
    /// </summary>
    public static string TagCheck(string sSource)
    {
        int tmpPointer = 0;
        List<string> pStringList = new List<string>();

        for (int i = 0; i < sSource.Length; ++i)
        {
            if (sSource[i].CompareTo('<') == 0)
            {
                // A '<' closes the current text run; the tag itself starts a new piece at i.
                if (i > 0 && tmpPointer < i)
                {
                    pStringList.Add(sSource.Substring(tmpPointer, i - tmpPointer));
                    tmpPointer = i;
                }
            }
            else if (sSource[i].CompareTo('>') == 0)
            {
                // A '>' ends the current piece, including the '>' itself; only when more text
                // follows does the next piece start after it.
                if (i >= sSource.Length - 1)
                {
                    pStringList.Add(sSource.Substring(tmpPointer, i - tmpPointer + 1));
                }
                else
                {
                    pStringList.Add(sSource.Substring(tmpPointer, i - tmpPointer + 1));
                    tmpPointer = i + 1;
                }
            }
        }
        // Swaps each "<color=#" piece with the piece two places later, so [open, text, close]
        // becomes [close, text, open]. This needs at least two pieces after the tag. i += 2 skips
        // the pieces that were just swapped.
        for (int i = 0; i < pStringList.Count; ++i)
        {
            if (pStringList[i].Contains("<color=#"))
            {
                string item = pStringList[i];
                pStringList[i] = pStringList[i + 2];
                pStringList[i + 2] = item;

                i += 2;
            }
        }
        StringBuilder newString = new StringBuilder();

        for (int i = 0; i < pStringList.Count; ++i)
        {
            // Tags get a space on each side; text pieces are appended as they are.
            if(pStringList[i].Contains("<"))
            {
                newString.Append(" ");
                newString.Append(pStringList[i]);
                newString.Append(" ");
            }
            else
                newString.Append(pStringList[i]);
        }

        return newString.ToString();
    }

    /// <summary>
    /// Like TagCheck, but splits only at color tags, trims the text that precedes a closing tag and
    /// adds no spaces when joining.
    /// </summary>
    public static string Trim(string sSource)
    {
        int tmpPointer = 0;
        List<string> pStringList = new List<string>();

        for (int i = 0; i < sSource.Length; ++i)
        {
            if(sSource[i].CompareTo('<') == 0)
            {
                // Tags are recognised only when 8 characters starting at the '<' are available.
                if (sSource.Length >= i + 8)
                {
                    string strTmp = sSource.Substring(i, 8);
                    if (strTmp.Contains("<color"))
                    {
                        if (i > 0 && tmpPointer < i)
                        {
                            pStringList.Add(sSource.Substring(tmpPointer, i - tmpPointer));
                            tmpPointer = i;
                        }
                    }
                    else if (strTmp.Contains("</color>"))
                    {

                        // The text ending at a "</color>" is trimmed, so spaces next to the
                        // closing tag are dropped.
                        if (i > 0 && tmpPointer < i)
                        {
                            pStringList.Add(sSource.Substring(tmpPointer, i - tmpPointer).Trim());
                            tmpPointer = i;
                        }
                    }
                }
            }
            else if (sSource[i].CompareTo('>') == 0)
            {
                // A '>' more than 7 characters after the current piece's start is checked as the
                // end of an opening tag; otherwise the last 8 characters are checked for
                // "</color>".
                if(i- tmpPointer > 7)
                {

                    // Looks back up to 17 characters, enough to cover a full "<color=#RRGGBBAA>" tag,
                    // stopping at the start of the text.
                    string strTmp = sSource.Substring(Mathf.Max(0, i - 16), Mathf.Min(17, i + 1));
                    if (strTmp.Contains("<color=#"))
                    {
                        if (i >= sSource.Length - 1)
                        {
                            pStringList.Add(sSource.Substring(tmpPointer, i - tmpPointer + 1));
                        }
                        else
                        {
                            pStringList.Add(sSource.Substring(tmpPointer, i - tmpPointer + 1));
                            tmpPointer = i + 1;
                        }
                    }
                }
                else
                {
                    string strTmp = sSource.Substring(i - 7, 8);
                    if (strTmp.Contains("</color>"))
                    {
                        if (i >= sSource.Length - 1)
                        {
                            pStringList.Add(sSource.Substring(tmpPointer, i - tmpPointer + 1));
                        }
                        else
                        {
                            pStringList.Add(sSource.Substring(tmpPointer, i - tmpPointer + 1));
                            tmpPointer = i + 1;
                        }
                    }
                }
            }
        }
        // Same opening/closing tag swap as in TagCheck.
        for (int i = 0; i < pStringList.Count; ++i)
        {
            if (pStringList[i].Contains("<color=#"))
            {
                string item = pStringList[i];
                pStringList[i] = pStringList[i + 2];
                pStringList[i + 2] = item;

                i += 2;
            }
        }
        StringBuilder newString = new StringBuilder();

        // Both branches append the piece unchanged, so pieces are simply concatenated.
        for (int i = 0; i < pStringList.Count; ++i)
        {
            if (pStringList[i].Contains("<"))
            {
                newString.Append(pStringList[i]);
            }
            else
                newString.Append(pStringList[i]);
        }
        return newString.ToString();
    }

    /// <summary>
    /// Clones the InputField's text object under the same parent, with the same position, size and
    /// scale, and makes the original text transparent so only the clone shows.
    /// </summary>
    public static void SetDummyText(Text text, InputField inputField)
    {
        GameObject newText = Object.Instantiate(inputField.textComponent.gameObject);
        RectTransform newTextTr = newText.GetComponent<RectTransform>();
        RectTransform targetTextTr = inputField.textComponent.GetComponent<RectTransform>();
        newTextTr.SetParent(inputField.textComponent.transform.parent);

        newTextTr.anchoredPosition3D = targetTextTr.anchoredPosition3D;
        newTextTr.sizeDelta = targetTextTr.sizeDelta;
        newText.transform.localScale = targetTextTr.localScale;

        newText.SetActive(true);
        inputField.textComponent.color = new Color(0, 0, 0, 0);

        text = newText.GetComponent<Text>();
        // The clone does not take raycasts, so clicks still reach the InputField underneath.
        text.raycastTarget = false;

        // Turns on best fit with the current font size as its maximum, so long text can shrink but
        // never grows past the designed size.
        if (!text.resizeTextForBestFit)
        {
            text.resizeTextForBestFit = true;
            text.resizeTextMaxSize = text.fontSize;
        }

        // On every edit the raw value is converted and shown in the clone, while the InputField
        // keeps the unconverted text.
        inputField.onValueChanged.AddListener(delegate (string value)
        {
            text.text = RTL.Convert(value, RTL.NumberFormat.English, false);
        }
        );
    }

}
