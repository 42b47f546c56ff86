/*
 * A plain string-to-string map, serializable like its sibling maps.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class DictionaryOfStringAndString : Dictionary<string, string>
{
}
