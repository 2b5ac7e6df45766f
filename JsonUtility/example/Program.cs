// The library's example: prints the normalized text of the JSON in the file named by the first argument.
using System;
using System.IO;

Console.WriteLine(JsonUtility.NormalizeJsonString(File.ReadAllText(args[0])));
