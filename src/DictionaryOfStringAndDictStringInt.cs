/*
 * Maps a string to a string-to-int map; cloth notices use it by type, then cloth id.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class DictionaryOfStringAndDictStringInt : Dictionary<string, DictionaryOfStringAndInt>
{
}
