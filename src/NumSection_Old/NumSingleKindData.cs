/*
 * Lists the folders directly under the path held in FilePath, keeps only each folder's last name
 * segment, drops any named "9999", and stores the rest sorted in ListWeatherFolderNames. FilePath
 * must be set before getWeathertFolderNames is called.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.IO;

namespace NumSection_Old
{
	//要素名称类，存储像气温等要素的名称及其对应一级子目录名称
	#region //要素名称类，存储像气温等要素的名称及其对应一级子目录名称
	class NumSingleKindData
	{
		public NumSingleKindData()
		{
		}   
		public string FilePath
		{
			get{return sPathName;}
			set{sPathName=value;} 
		}
		protected string sPathName=null;//保存气象要素的路径名
		/// <summary>
		/// 根据气象要素的路径名，获取该要素目录下“天气类型”目录名
		/// </summary>
		/// <returns></returns>
		public bool getWeathertFolderNames()
		{   
			// A new list is made on every call, so results from an earlier call are discarded. If
			// GetDirectories throws (for example on a null or missing path), the method returns
			// false with this list empty.
			ListWeatherFolderNames=new ArrayList ();//初始化存储天气类型目录名的数组
			try
			{
				string[] strArray=System.IO.Directory.GetDirectories(sPathName);//获取目录中的所有子目录
				string LastfolderName,fName;//目录名称
				for(int i=0;i<strArray.Length;i++)
				{
					fName=strArray[i];//子目录名称：绝对路径
					// Both separators are accepted. For "D:\data\temp" the last backslash is at
					// index 7, so the substring starts at 8 with length 12-7-1=4 and yields
					// "temp".
					LastfolderName=fName.Substring(fName.LastIndexOfAny(new char[] { '\\', '/' })+1,fName.Length-fName.LastIndexOfAny(new char[] { '\\', '/' })-1);//获取不带路径的目录名称
					if(LastfolderName!="9999")//不过滤“分类”目录，将不带路径的目录保存到ArrayList
						ListWeatherFolderNames.Add(LastfolderName);
				}
				ListWeatherFolderNames.Sort();
				return true;
			}
			catch
			{
				return false;
			}
		} 
		//每个 ListWeatherFolderNames 对应于不同要素（气温、风速等）存储的所有天气类型目录
		public ArrayList ListWeatherFolderNames;//用于存储所有要素（每种要素对应一ListPathFileName）
	}
	#endregion
}
