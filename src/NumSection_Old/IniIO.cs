/*
 * Reads and writes a settings object as lines of name=value, one per public property that has both
 * a getter and a setter, converting each value with its property type's TypeConverter under the
 * invariant culture. Both methods return false instead of throwing when anything fails.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;

namespace NumSection_Old
{
    /// <summary>
    /// 配置文件读写：每个可读写的公共属性一行“名称=值”
    /// </summary>
    public static class IniIO
    {
        public static bool getIni(string path, object settings)
        {
            try
            {
                foreach (string line in File.ReadAllLines(path, Encoding.UTF8))
                {
                    // Lines without '=' are skipped, and the value is everything after the first
                    // '=', so a value may itself contain '='.
                    int i = line.IndexOf('=');
                    if (i < 0)
                        continue;
                    PropertyInfo p = settings.GetType().GetProperty(line.Substring(0, i).Trim());
                    // Unknown names and read-only properties are ignored, so extra keys in the
                    // file do not stop the read.
                    if (p == null || !p.CanRead || !p.CanWrite)
                        continue;
                    TypeConverter c = TypeDescriptor.GetConverter(p.PropertyType);
                    p.SetValue(settings, c.ConvertFromString(null, CultureInfo.InvariantCulture, line.Substring(i + 1).Trim()), null);
                }
                return true;
            }
            catch
            {
                // A bad value ends the loop here, so properties from earlier lines stay set while
                // later lines are never read.
                return false;
            }
        }

        public static bool setIni(string path, object settings)
        {
            try
            {
                StringBuilder sb = new StringBuilder();
                foreach (PropertyInfo p in settings.GetType().GetProperties())
                {
                    if (!p.CanRead || !p.CanWrite)
                        continue;
                    TypeConverter c = TypeDescriptor.GetConverter(p.PropertyType);
                    sb.AppendLine(p.Name + "=" + c.ConvertToString(null, CultureInfo.InvariantCulture, p.GetValue(settings, null)));
                }
                File.WriteAllText(path, sb.ToString(), Encoding.UTF8);
                return true;
            }
            catch
            {
                return false;
            }
        }
    }
}
