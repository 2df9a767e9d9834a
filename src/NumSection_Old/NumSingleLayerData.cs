/*
 * Holds one folder path and fills two lists from the files directly inside it: full paths sorted
 * ascending, and bare file names sorted descending. getNoPathFileNames calls getPathFileNames
 * itself, so callers need only the former. Neither list is cleared, so each call appends to what
 * earlier calls added. getHeightFromPathName instead reads an integer height from the name of the
 * folder that holds the file named by FilePath.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.IO;

namespace NumSection_Old
{
	//气象数据类，存储每次更新的气象数据，其对应的目录名为离最近的起始时间*分钟
	#region //气象数据类，存储每次更新的气象数据，其对应的目录名为离最近的起始时间*分钟
	class NumSingleLayerData
	{
		public NumSingleLayerData()
		{
		}
		protected string sFilePath=null;//保存某气象要素的某更新时间的路径名
		public string FilePath
		{
			get{return sFilePath;}
			set{sFilePath=value;} 
		}
		/// <summary>
		/// Set only by getHeightFromPathName; it keeps its previous value when parsing fails.
		/// </summary>
		protected int height;
		public bool getHeightFromPathName()//从路径名获取气象数据高度
		{
			try
			{
				string sPath=sFilePath;
				// Only '\' is treated as a separator here. For "C:\d\850\f.dat" this leaves
				// "C:\d\850", and the next line parses "850" into 850. A path without '\' makes
				// Substring throw, so the method returns false.
				sPath=sPath.Substring(0,sPath.LastIndexOf('\\'));//去除文件名
				height =System.Convert.ToInt32(sPath.Substring(sPath.LastIndexOf("\\")+1,sPath.Length-sPath.LastIndexOf("\\")-1));//获取不带路径的高度目录名称
				return true;
			}

			catch
			{
				return false;
			}
		
		}
		public ArrayList  ListPathFileName=new ArrayList();//用于存储带路径的子文件名，且每个要素都进行单独存储。
		public ArrayList ListNoPathFileName=new ArrayList ();//用于存储不带路径的子文件名。
		public bool getPathFileNames()//从某文件中获取带有路径的子文件名
		{
			try
			{
				string fileName;//带路径的子文件名
				// Throws for a null or missing folder, which the catch turns into a false result.
				string[] strArray=System.IO.Directory.GetFiles(sFilePath);//获取带路径的子文件名。
				for(int i=0;i<strArray.Length;i++)
				{
					fileName=strArray[i];
					ListPathFileName.Add(fileName);//添加到带路径子文件名的ArrayList	
				}
				ListPathFileName.Sort();
				return true;
			}
			catch
			{
				return false;
			}

		}
		public bool getNoPathFileNames()//从某文件中获取不带有路径的子文件名
		{
			string sLastFileName;//不带路径的子文件名
			bool resultGNPFN=getPathFileNames();
			if(!resultGNPFN)
			{
				return false;
			}
			// After a successful listing the list is never null, so in practice this rejects an
			// empty folder.
			if((ListPathFileName==null)||(ListPathFileName.Count<1))
			{
				return false;
			}
			foreach(string fileName in ListPathFileName)//带路径的子文件名
			{
                // Takes the text after the last '\' or '/'; "C:\d\a.txt" gives "a.txt".
                sLastFileName = fileName.Substring(fileName.LastIndexOfAny(new char[] { '\\', '/' }) + 1, fileName.Length - fileName.LastIndexOfAny(new char[] { '\\', '/' }) - 1);//从带路径的子文件名中取得不带路径的文件名
                ListNoPathFileName.Add(sLastFileName);//将不带路径的子文件名保存到相应的ARRAYLIST
            }
            ListNoPathFileName.Sort();
            // Sort then Reverse yields descending order: names a, b, c end up as c, b, a.
            ListNoPathFileName.Reverse();
			return true;
		}
		
	}
	#endregion
}
