/*
 * Packs a TextMesh string into newline-separated lines of roughly MAX_CHAR_PER_LINE characters.
 * Awake caches the components and rewraps the mesh's existing text; setText can first break long
 * runs with spaces, then WrapText splits on spaces and fills lines, from the end of the text when
 * isRTL is set.
 */
using UnityEngine;

public class TextMeshBehaviour : MonoBehaviour
{

    public int MAX_CHAR_PER_LINE;
    public bool forceWrap = false;

    TextMesh textMesh;
    MeshRenderer meshRenderer;

    public bool isRTL;

    string[] tempArrString;
    char[] tempArrChar;
    string tempResult;
    int tempIndex;

    int charcount;

    public void setText(string txt)
    {
        string data = string.Empty;

        int tempCount = 0;

        if (forceWrap)
        {
            // Adds a space at each full run so unbroken text can split: with MAX_CHAR_PER_LINE 4,
            // "abcdefgh" becomes "abc defg h".
            for (int i = 0; i < txt.Length; i++)
            {
                tempCount++;

                if (tempCount >= MAX_CHAR_PER_LINE)
                {
                    data += ' ';
                    tempCount = 0;
                }

                data += txt [i];
            }
        } else
        {
            data = txt;
        }


        textMesh.text = WrapText (data, MAX_CHAR_PER_LINE);
    }

    string WrapText (string text, int maxchar)
    {
        string retval = string.Empty;

        string[] stringarr = text.Split (new char[] { ' ' });

        string temp = string.Empty;

        if (isRTL)
        {
            // Words are taken last to first and prepended, so each line keeps reading order but
            // the first line holds the final words.
            for (int i = stringarr.Length - 1; i >= 0; i--)
            {
                if (temp.Length + stringarr [i].Length <= maxchar)
                {
                    temp = stringarr [i] + " " + temp;
                } else
                {
                    retval += temp;
                    retval += '\n';
                    temp = stringarr[i] + " ";
                }
            }
        } else
        {
            for (int i = 0; i < stringarr.Length; i++)
            {
                // The joining space isn't counted: with maxchar 5, "ab cd ef" gives " ab cd\nef ".
                if (temp.Length + stringarr [i].Length <= maxchar)
                {
                    temp = temp + " " + stringarr [i];
                } else
                {
                    retval += temp;
                    retval += '\n';
                    temp = stringarr [i] + " ";
                }
            }
        }

        retval += temp;

        return retval;
    }
    float getMeshTextWidth ()
    {
        return meshRenderer.bounds.size.x;
    }

    void Awake ()
    {
        textMesh = GetComponent<TextMesh> ();
        meshRenderer = GetComponent<MeshRenderer> ();
        // Must follow the lookups because setText writes through textMesh.
        setText (textMesh.text);
    }
}
