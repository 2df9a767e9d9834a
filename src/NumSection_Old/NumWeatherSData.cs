/*
 * Lists the folders directly under the path in FilePath, skips any named "9999", converts each
 * remaining name to an integer height, and stores the heights sorted in ListHeightFolderNames.
 * FilePath must be set before getHeightFolderNames is called.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.IO;

namespace NumSection_Old
{
	//天气类型类，一项要素拥有多种不同的天气类型，比如高温、低温，其对应二级子目录名称为天气类型
	#region//天气类型类，一项要素拥有多种不同的天气类型，比如高温、低温，其对应二级子目录名称为天气类型
	class NumWeatherSData
	{
		public NumWeatherSData()
		{
		} 
		public string FilePath
		{
			get{return pathName;}
			set{pathName=value;} 
		}
		protected string pathName=null;//保存天气类型所对应的目录名称
		/// <summary>
		/// 根据天气类型的路径名，获取该天气类型目录下的所有“高度”目录名称
		/// </summary>
		/// <returns></returns>
		public bool getHeightFolderNames()
		{   
			// Recreated on each call, so earlier heights are dropped.
			ListHeightFolderNames=new ArrayList ();//初始化“高度”对应目录的ArrayList
			try
			{
                string[] strArray = System.IO.Directory.GetDirectories(pathName);//获取天气类型目录中的所有子目录
				string LastfolderName,fName;//子目录名称
				int height;
				for(int i=0;i<strArray.Length;i++)
				{
					fName=strArray[i];//获取带路径的子目录名称
					LastfolderName=fName.Substring(fName.LastIndexOfAny(new char[] { '\\', '/' })+1,fName.Length-fName.LastIndexOfAny(new char[] { '\\', '/' })-1);//获取不带路径的子目录名称
					if(LastfolderName!="9999")//不过滤“分类”目录下的子目录
					{
                        // A folder name that is not a whole number makes Convert.ToInt32 throw.
                        // The method then returns false, and the list keeps the heights parsed so
                        // far, unsorted.
                        height = System.Convert.ToInt32(LastfolderName);//高度目录名称转为整形数据
                        ListHeightFolderNames.Add(height);
					}					
				}
				// The entries are boxed ints, so they sort numerically: 1000, 500, 850 become 500,
				// 850, 1000.
				ListHeightFolderNames.Sort();//气象要素高度按从小到大排序
				return true;
			}
			catch
			{
				return false;
			}
		} 
		//每个 ListHeightFolderNames 对应于不同天气类型（劲风、优良等）存储的所有“高度”目录
		public ArrayList ListHeightFolderNames;//用于存储所有高度目录（每种气象高度对应一ArrayList)
	}
	#endregion
}
