/*
 * Keeps per-mission values in config.txt under the persistent data path as key=value lines and
 * exposes them through the static _dict; the PlayerPrefs wrappers handle other integer settings.
 * ReadAll creates the file when it is absent, parses it, and rewrites it padded with -1 entries
 * when it holds too few lines.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;

public class Configure : MonoBehaviour
{
	static string _filePath = Application.persistentDataPath;
	static string _fileName = "config.txt";
	public static Dictionary<int , int> _dict;

	public static int get_GameData(string name)
	{
		return PlayerPrefs.GetInt (name);
	}
	
	public static void set_GameData(string name, int num)
	{
		PlayerPrefs.SetInt (name, num);
	}

	static bool SaveFile(string str_all)
	{
		StreamWriter sw;
		
		// Existing files are truncated, so each save replaces the whole file.
		FileInfo t = new FileInfo (_filePath + "/" + _fileName);
		if (!t.Exists) {
			sw = t.CreateText();
		} else {
			FileStream _file = new FileStream(_filePath + "/" + _fileName, FileMode.Truncate, FileAccess.Write);
			sw = new StreamWriter(_file);
		}
		
		sw.WriteLine (str_all);
		sw.Close ();
		sw.Dispose ();
		
		return true;
	}
	
	static ArrayList LoadFile(string path, string name)
	{
		StreamReader sr = null;
		try {
			sr = File.OpenText (path +"/"+ name);
		} catch {
			return null;
		}
		
		string line;
		ArrayList arrlist = new ArrayList ();
		while ((line = sr.ReadLine()) != null) {
			arrlist.Add (line);
		}
		sr.Close ();
		sr.Dispose ();
		return arrlist;
	}
	
	public static bool SaveData(){
		string _str_all = string.Empty;
		// Writes one line per mission, numbered from 1; entries missing from _dict are written as
		// -1 and added to it. Each line starts with a line break, so the file opens with an empty
		// line.
		for (int i=0; i<mission_datas.dict.Count; i++) {
			if(_dict != null && _dict.Count > i){
				_str_all += "\r\n" + (i+1) + "=" + _dict[i+1];
			}else{
				_str_all += "\r\n" + (i+1) + "=-1";
				if(_dict != null){
					_dict.Add(i+1, -1);
				}
			}
		}
		return SaveFile(_str_all);
	}
	
	public static string ReadAll()
	{
		string _path = _filePath + "/" + _fileName;
		if (!File.Exists (_path)) {
			if(!SaveData()){
				return "保存本地配置文件失败...";
			}
		}
		
		ArrayList arrlist = LoadFile (_filePath, _fileName);
		if (arrlist == null) {
			return "读取本地配置文件失败...";
		}
		
		// This local shadows the static field until it is assigned below.
		Dictionary<int , int> _dict = new Dictionary<int, int>();
		for (int i=0; i<arrlist.Count; i++) {
			string _str_key = i.ToString();
			if(arrlist[i].ToString().StartsWith(_str_key)){
				_dict.Add(i, common.get_int(arrlist[i].ToString().Substring(_str_key.Length + 1)));
			}
		}
		Configure._dict = _dict;
		
		// With 3 missions a full file has 4 lines; after a fourth mission is added, 4 <= 4
		// triggers a save that appends 4=-1.
		if (arrlist.Count <= mission_datas.dict.Count) {
			if(!SaveData()){
				return "保存本地配置文件失败...";
			}
		}
		
		return string.Empty;
	}
}
