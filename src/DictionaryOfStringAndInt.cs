/*
 * A string-to-int map, used as the inner map of cloth notices (cloth id to 1).
 */
using System;
using System.Collections.Generic;

[Serializable]
public class DictionaryOfStringAndInt : Dictionary<string, int>
{
}
