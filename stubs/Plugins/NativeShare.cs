// Stand-in for the NativeShare plug-in: prints what it would share and checks that the file exists.
using System;
using System.IO;
using UnityEngine;

public class NativeShare : MonoBehaviour
{
	public void Share(string body, string filePath, string url, string subject)
	{
		Console.WriteLine("share: " + body + " " + filePath + " " + url + " " + subject);
		if (!File.Exists(filePath))
			Console.WriteLine("share error: file not found: " + filePath);
	}
}
