/*
 * Holds display settings that are edited in a PropertyGrid and loaded by IniIO, where the property
 * names serve as the ini keys; each subclass adds the fields for its kind of section.
 */
using System;
using System.Drawing;

namespace NumSection_Old
{
    /// <summary>
    /// 等值线属性
    /// </summary>
    public class Property
    {
        public bool 等值线显示 { get; set; } = true;
        public Color 等值线画笔颜色 { get; set; } = Color.Blue;
        public int 等值线的线数 { get; set; } = 13;
    }

    /// <summary>
    /// 空间剖面属性，由spacesection.ini读入
    /// </summary>
    public class SpaceProperty : Property
    {
        /// <summary>
        /// A plain field, not a property, so IniIO neither reads nor writes it and the property
        /// grid does not show it.
        /// </summary>
        public bool iniOK = false;//配置文件已读入
        public string 资料路径 { get; set; }
        public double 起始点经度 { get; set; }
        public double 起始点纬度 { get; set; }
        public double 终止点经度 { get; set; }
        public double 终止点纬度 { get; set; }
        public bool 叠加显示 { get; set; }
        public Font 字体字号 { get; set; } = new Font("宋体", 8f);
        public Color 点画笔颜色 { get; set; } = Color.Red;
        public bool 点显示 { get; set; }
        public bool 标题显示 { get; set; } = true;
        public string 主框架等值线显示高度 { get; set; }
        public string 配色方案 { get; set; }
    }

    /// <summary>
    /// 时间剖面属性，由timesection.ini读入
    /// </summary>
    public class TimeProperty : SpaceProperty
    {
        public float 选点经度 { get; set; }
        public float 选点纬度 { get; set; }
        public int 最大时效 { get; set; }
        public int 最小时间间隔 { get; set; }
    }
}
