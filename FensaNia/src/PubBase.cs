/*
 * Gathers static helpers for the UI: fixed toolbar and control colours with a lighten or darken
 * function, string splitting and counting, parsing of compact server date strings, XML
 * replacement, indentation and fragment checks, numbered input-validation rules, and host-name
 * resolution. No method keeps state, so the calls are independent. The DateTime-returning
 * overloads delegate to their out-parameter versions and drop the success flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Media;
using System.Text.RegularExpressions;
using System.IO;
using System.Xml;
using System.Xml.Linq;
using System.Net;

namespace FensaNia
{
    public static class PubBase
    {
        #region 字符分隔
        //分隔符号定义
        public const string SplitString0 = "0B57E56505C0";
        public const string SplitString1 = "0B57E56505C1";
        public const string SplitString2 = "0B57E56505C2";
        public const string SplitString3 = "0B57E56505C3";
        public const string SplitString4 = "0B57E56505C4";
        #endregion

        #region UI操作函数

        /// <summary>
        /// 计算一个字符串的长度 null = 0
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static int base_StrLen(string str)
        {
            if (str == null)
                return 0;
            return str.Length;
        }

        /// <summary>
        /// 工具栏颜色
        /// </summary>
        /// <returns></returns>
        public static Color base_SOLROLINToolBarColor()
        {
            // Starting from a predefined colour gives full alpha (255); only the RGB channels are
            // then replaced, and the other colour methods follow the same pattern.
            Color cl = Colors.LightGray;
            cl.R = 188;
            cl.G = 199;
            cl.B = 216;
            return cl;
        }
        /// <summary>
        /// 工具栏容器颜色
        /// </summary>
        /// <returns></returns>
        public static Color base_SOLROLINToolBarContainerColor()
        {
            Color cl = Colors.LightGray;
            cl.G = 170;
            cl.R = 156;
            cl.B = 193;
            return cl;
        }
        /// <summary>
        /// TextBox边框颜色
        /// </summary>
        /// <returns></returns>
        public static Color base_TextBoxBorderColor()
        {
            Color cl = Colors.LightGray;
            cl.R = 225;
            cl.G = 195;
            cl.B = 101;
            return cl;
        }

        /// <summary>
        /// GroupBox ，SOLROLINButton的颜色
        /// </summary>
        /// <returns></returns>
        public static Color base_SystemButtonColor()
        {
            Color cl = Colors.Gray;
            cl.B = 245;
            cl.R = 245;
            cl.G = 245;
            return cl;
        }

        /// <summary>
        /// 颜色变化处理 a > 0 :颜色变浅 a < 0 颜色变深 max 1 min -1
        /// </summary>
        /// <param name="color"></param>
        /// <param name="a"></param>
        /// <returns></returns>
        public static Color base_ChangeColor(Color color, double a)
        {
            Color cl = color;
            // Factors outside -1..1 return the colour unchanged; alpha is never altered.
            if (a > 1 || a < -1)
                return cl;

            if (cl.B == 0) cl.B = 0x1;
            if (cl.R == 0) cl.R = 0x1;
            if (cl.G == 0) cl.G = 0x1;

            // Positive a blends each channel toward 255 by 1-a, so a near 0 gives almost white and
            // a of 1 keeps the colour. Example: channel 100 with a 0.25 gives 155*0.75+100 = 216.
            if (a > 0)
            {
                double al = 1 - a;
                cl.B = (byte)((255 - cl.B) * al + cl.B);
                cl.R = (byte)((255 - cl.R) * al + cl.R);
                cl.G = (byte)((255 - cl.G) * al + cl.G);
            }
            else
            {
                // Negative a scales each channel by |a|: -0.5 turns 100 into 50, and -1 leaves it
                // unchanged.
                double al = a * -1;
                cl.B = (byte)(cl.B * al); cl.R = (byte)(cl.R * al); cl.G = (byte)(cl.G * al);
            }
            return cl;
        }

        #endregion

        /// <summary>
        /// 判断字符串是否属于某组字符串中的一员 返回 0 属于 返回 1 不属于
        /// </summary>
        /// <param name="strs"></param>
        /// <param name="sub_str"></param>
        /// <returns></returns>
        public static int base_StrStrings(string strs, string sub_str)
        {
            // Empty entries from doubled commas are dropped, and matching is exact and
            // case-sensitive; strs must not be null. Example: "a,,b" with "b" returns 0.
            List<string> str = strs.Split(',').Where(t => !string.IsNullOrEmpty(t)).ToList();

            for (int i = 0; i < str.Count; i++)
            {
                if (str[i] == sub_str)
                    return 0;
            }
            return 1;
        }
        public static int? base_GetInteger(string str)
        {
            // Blank or non-integer text gives null, so callers can tell a parsed 0 from a failure.
            if (string.IsNullOrWhiteSpace(str))
                return null;
            int i = -1;
            if (int.TryParse(str, out i))
                return i;
            return null;
        }
        /// <summary>
        /// 寻找 子字符串 在 一个字符串中出现的次数
        /// </summary>
        /// <param name="strs"></param>
        /// <param name="sub_str"></param>
        /// <returns></returns>
        public static int base_CountOfStr(string strs, string sub_str)
        {
            if (strs == null || sub_str == null)
            {
                return -1;
            }
            int lens = strs.Length;
            int lensub = sub_str.Length;
            int num = 0;
            int i = 0;
            // Counts non-overlapping matches by jumping past each one: "aaaa" with "aa" gives 2.
            // An empty sub_str advances one position per match, so "abc" with "" gives 4.
            while (i <= lens - lensub)
            {
                if (strs.Substring(i, lensub) == sub_str)
                {
                    num++;
                    i += Math.Max(lensub, 1);
                }
                else
                {
                    i++;
                }
            }
            return num;
        }

        /// <summary>
        /// 返回指定位置字符  如果不存在 则返回 NULL
        /// </summary>
        /// <returns></returns>
        public static string base_GetValue(this string strs, char c, int no)
        {
            if (no < 1)
                return null; try
            {
                // Field numbers are 1-based. An out-of-range number or a null strs is caught and
                // gives null, while an existing empty field comes back as an empty string.
                return strs.Split(c)[no - 1];
            }
            catch
            {
                return null;
            }
        }
        /// <summary>
        /// 返回指定位置字符  如果不存在 则返回 NULL
        /// </summary>
        /// <returns></returns>
        public static string base_GetValue(this string strs, string split, int no)
        {
            if (no < 1)
                return null; try
            {
                // split is a regular-expression pattern, so characters such as | or . need
                // escaping; unlike the char overload, an empty field returns null.
                string str = Regex.Split(strs, split)[no - 1];
                if (string.IsNullOrEmpty(str))
                    return null;

                return str;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// 替换字符串的分隔符（在两个双引号内的替换分隔符(目前只对逗号做了处理)）
        /// </summary>
        /// <param name="source">功能描述 : 待处理的字符串</param>
        /// <param name="replaceStr">功能描述 : 替换的内容</param>
        /// <returns></returns>
        public static string base_GetDoubleQuotes(string source, string replaceStr)
        {
            string convertStr = string.Empty;

            // Only a quoted field that follows a comma is found. Example with replaceStr ";":
            // a,"b,c",d copies the prefix a, then replaces the comma inside "b,c" up to the
            // closing quote, and appends the rest ,d after the loop, giving a,"b;c",d.
            int start = source.IndexOf(",\"");//双引号字符开始位置

            int end = -1;

            while (start > -1)
            {
                convertStr += source.Substring(0, start + 1);
                source = source.Substring(start + 1);

                end = source.IndexOf("\",");//双引号字符结束位置

                // Without a closing quote followed by a comma the text is kept as is; source still
                // shrinks by at least one character on each pass, so the loop ends.
                if (end > -1)
                {
                    string cs = source.Substring(0, end + 1);
                    convertStr += cs.Replace(",", replaceStr);
                    source = source.Substring(end + 1);
                }

                start = source.IndexOf(",\"");//双引号字符开始位置
            }

            convertStr += source;


            return convertStr;
        }

        /// <summary>
        /// 返回指定位置字符 前，第一位开始
        /// </summary>
        /// <returns></returns>
        public static string base_GetFieldForSpace(string strs, int no)
        {
            if (strs == null)
                return null;

            // Runs of spaces collapse because empty pieces are dropped: "a  b" with no 2 gives
            // "b".
            List<string> str = strs.Split(' ').Where(t => !string.IsNullOrEmpty(t)).ToList();

            if (no < 1 || no > str.Count)
                return null;

            return str[no - 1];

        }
        /// <summary>
        /// 返回指定的charpos基于字符串src
        /// </summary>
        /// <param name="Src">要查拼的字符串</param>
        /// <param name="ch">要查找的字符</param>
        /// <param name="num">要查找第几个字符</param>
        /// <returns></returns>
        public static int base_GetCharPos(this string Src, char ch, int num)
        {
            int lresult = -1;
            int lStart = 0;
            int Count = Src.Count(v => v == ch);
            // Each pass finds the next occurrence after the previous one and stops at the num-th.
            // Example: "a,b,c" with ',' and 2 finds 1, then 3, and returns 3. With num below 1, or
            // no occurrences, the loop never runs and the result is -1.
            for (int toCount = 1; toCount <= Count && toCount <= num; toCount++)
            {
                lresult = Src.IndexOf(ch, lStart);
                if (toCount == num) break;
                if (toCount > num) return -1;
                lStart = lresult + 1;
            }
            return lresult;
        }

        public static bool ContainChinese(string input)
        {
            // Matches any single character in the CJK ideograph range from 一 to 龻.
            string pattern = @"[一-龻]";
            return Regex.IsMatch(input, pattern);
        }


        /// <summary>
        /// 转返回标准Boolean类型
        /// </summary>
        /// <param name="strSrc"></param>
        /// <returns></returns>
        public static ECtlBool base_GetSvrBoolean(this string strSrc)
        {
            // Only the exact string "0" maps to True; "1", "true" and every other value give
            // False. strSrc must not be null.
            if (strSrc.Equals("0"))
                return ECtlBool.True;

            return ECtlBool.False;
        }

        /// <summary>
        /// 转返回标准的DataTime类型
        /// </summary>
        /// <param name="strSrc">时间的字符串</param>
        /// <param name="dt">时间类型</param>
        /// <returns></returns>
        public static bool base_GetSvrDateTime(this string strSrc, out DateTime dt)
        {

            try
            {
                //精确到秒
                int ipos = 0;
                // Fixed-width fields yyyyMMddHHmmss are read from the start, and characters after
                // the 14th are ignored. A short string, non-digits or an invalid calendar value
                // lands in the catch, which returns false with dt set to DateTime.MinValue.
                int year = Int32.Parse(strSrc.Substring(ipos, 04));
                ipos += 4;
                int month = Int32.Parse(strSrc.Substring(ipos, 02));
                ipos += 2;
                int day = Int32.Parse(strSrc.Substring(ipos, 02));
                ipos += 2;
                int hour = Int32.Parse(strSrc.Substring(ipos, 02));
                ipos += 2;
                int minute = Int32.Parse(strSrc.Substring(ipos, 02));
                ipos += 2;
                int second = Int32.Parse(strSrc.Substring(ipos, 02));
                ipos += 2;
                dt = new DateTime(year, month, day, hour, minute, second);
                return true;
            }
            catch
            {
                dt = new DateTime();
                return false;
            }
        }

        /// <summary>
        /// 返回标准的DateTime格式
        /// </summary>
        /// <param name="strTime">时间的字符串</param>
        /// <returns></returns>
        public static DateTime base_GetSvrDateTime(this string strTime)
        {
            DateTime dt = new DateTime();
            // With the flag dropped, a parse failure shows only as DateTime.MinValue.
            base_GetSvrDateTime(strTime, out dt);

            return dt;

        }

        /// <summary>
        /// 返回标准的DateTime格式
        /// </summary>
        /// <param name="strSrc"></param>
        /// <param name="dt"></param>
        /// <returns></returns>
        public static bool base_GetSvrDate(this string strSrc, out DateTime dt)
        {

            // Appending six zeros turns a yyyyMMdd string into midnight of that day for the full
            // parser.
            strSrc = string.Format("{0}000000", strSrc);

            return base_GetSvrDateTime(strSrc, out  dt);
        }

        /// <summary>
        /// 返回标准的DateTime格式
        /// </summary>
        /// <param name="strDate">时间的字符串</param>
        /// <returns></returns>
        public static DateTime base_GetSvrDate(this string strDate)
        {
            DateTime dt = new DateTime();
            base_GetSvrDate(strDate, out dt);

            return dt;
        }


        /// <summary>
        /// 将秒数转换为天时分秒格式的字符串
        /// </summary>
        /// <param name="seconds"></param>
        /// <returns></returns>
        public static string base_GetStrDateTime(int seconds)
        {
            // Days, hours and minutes are added only when non-zero, while seconds are always added
            // for non-negative input: 3661 gives 1时1分1秒 and 3600 gives 1时0秒.
            TimeSpan span = new TimeSpan(0, 0, seconds);

            string str = string.Empty;
            if (span.Days > 0) str += string.Format("{0}天", span.Days);
            if (span.Hours > 0) str += string.Format("{0}时", span.Hours);
            if (span.Minutes > 0) str += string.Format("{0}分", span.Minutes);
            if (span.Seconds >= 0) str += string.Format("{0}秒", span.Seconds);

            if (string.IsNullOrEmpty(str))
                str = string.Format("{0}秒", seconds);

            return str;
        }

        /// <summary>
        /// 替换XML中指定的节点，根据指定的节点名称
        /// </summary>
        /// <param name="src"></param>
        /// <param name="xmlTagName"></param>
        /// <param name="newValue"></param>
        /// <returns></returns>
        public static string base_ReplaceXML(string src, string xmlTagName, string newValue)
        {
            // Only the first <tag>…</tag> pair is replaced, matched lazily within one line because
            // . excludes newlines. The tag name enters the pattern unescaped, and newValue is a
            // replacement pattern, so $ sequences in it are substitutions.
            return new Regex(string.Format(@"<{0}>(.*?)</{0}>", xmlTagName)).Replace(src, string.Format(@"<{1}>{0}</{1}>", newValue, xmlTagName), 1);
        }

        /// <summary>
        /// 格式化XML加上换行操作,每个节点都添加空格
        /// </summary>
        /// <param name="xml"></param>
        /// <returns></returns>
        public static string formatXml(object xml)
        {
            XmlDocument xdoc;
            if (xml is XmlDocument)
            {
                xdoc = xml as XmlDocument;
            }
            else
            {
                xdoc = new XmlDocument();
                // With XmlResolver null, external resources such as DTDs are not fetched while
                // loading.
                xdoc.XmlResolver = null;
                xdoc.LoadXml(xml as string);
            }

            StringBuilder sb = new StringBuilder();

            StringWriter sw = new StringWriter(sb);
            XmlTextWriter xtw = null;

            try
            {
                xtw = new XmlTextWriter(sw);
                xtw.Formatting = Formatting.Indented;
                xtw.Indentation = 2;
                xtw.IndentChar = ' ';

                xdoc.WriteTo(xtw);
            }
            finally
            {
                // Closing the writer flushes it into sb before sb is read.
                if (xtw != null)
                    xtw.Close();
            }
            return sb.ToString();
        }
        public static string base_LineTrimEnd(string src)
        {

            if (string.IsNullOrEmpty(src)) return src;

            // Only CRLF separates lines. AppendLine ends every line, the last included, with
            // Environment.NewLine, so the result always ends with a line break.
            string[] lines = src.Split(new string[] { "\r\n" }, StringSplitOptions.None);

            StringBuilder sb = new StringBuilder();
            foreach (var s in lines)
                sb.AppendLine(s.TrimEnd());

            return sb.ToString();
        }

        /// <summary>
        /// 是否以数字开头
        /// </summary>
        /// <param name="src"></param>
        /// <returns></returns>
        public static bool base_IsStartWithNumber(string src)
        {
            if (string.IsNullOrEmpty(src) || src.Length < 1)
                return false;

            src = src.Substring(0, 1);

            int i = 0;

            // Only the first character is parsed, so the result is true exactly for an ASCII
            // digit; a leading sign or space gives false.
            return int.TryParse(src, out i);
        }

        /// <summary>
        /// 是否是XML片段
        /// </summary>
        /// <param name="srcXml"></param>
        /// <param name="msg"></param>
        /// <returns></returns>
        public static bool base_IsXML(string srcXml, string tags, out string msg)
        {
            try
            {
                msg = string.Empty;
                // Wrapping the input lets a fragment with several top-level elements parse. Every
                // top-level element name must appear in the comma-separated tags list, and the
                // first one that doesn't ends the check with false.
                srcXml = string.Format("<isxml>{0}</isxml>", srcXml);

                XDocument xdoc = XDocument.Parse(srcXml);

                bool ret = false;

                if (xdoc.Root.Elements().Count() == 0)
                {
                    msg = "请选择合法的xml片段";
                    return false;
                }
                foreach (var item in xdoc.Root.Elements())
                {
                    if (tags.Split(',').Where(s => s == item.Name.LocalName).ToList().Count == 0)
                    {
                        ret = false;
                        msg = "只有系统组节点和作业节点才能用以快速建立模块";
                        break;
                    }

                    ret = true;
                }

                return ret;
            }
            catch (Exception)
            {
                msg = "请选择合法的xml片段";
                return false;
            }
        }


        /// <summary>
        /// 是否是合法的数据 (_kind) 
        /// 0 表示没有验证
        /// 1 表示非数字的；
        /// 2 表示正整数；
        /// 3 表示非负整数
        /// 4 表示非正整数把 及 0
        /// 5 表示负整数
        /// 6 表示整数
        /// 7 表示非负浮点数
        /// 8 表示正浮点数
        /// 9 表示非正浮点数 包括0
        /// 10 表示负浮点数
        /// 11 表示浮点数 不验证4321 这种N 整数 XXX
        /// 12 表示大写英文字母
        /// 13 表示小写英文字母
        /// 14 表示任意英文字母与数字
        /// 15 验证名称（由默认的非数字开头只有|\不允许存在（不参与验证是否字母还是数字带符合的名字都可以），最长20字符的名称）
        /// 16 Email 验证
        /// 17 URL  验证
        /// 18 中文 验证
        /// </summary>
        /// <param name="_value"></param>
        /// <param name="_kind"></param>
        /// <returns></returns>
        public static bool base_ValidateUserInput(string _value, int _kind)
        {
            string regex = null;
            switch (_kind)
            {
                // Kind 0 and any unlisted kind accept everything, and kinds 30 and 31 check an
                // integer hour 0–23 or minute 0–59 without a regex. All regex kinds need a
                // non-null value.
                case 0: return true;
                case 1: regex = @"^[A-Za-z]+$"; break;
                // Leading zeros pass, so "007" counts as positive here, while kind 26 rejects it.
                case 2: regex = @"^[0-9]*[1-9][0-9]*$"; break;
                case 3: regex = @"^\d+$"; break;
                case 4: regex = @"^((-\d+)|(0+))$"; break;
                case 5: regex = @"^-[0-9]*[1-9][0-9]*$"; break;
                case 6: regex = @"^-?\d+$"; break;
                case 7: regex = @"^\d+(\.\d+)?$"; break;
                case 8: regex = @"^(([0-9]+\.[0-9]*[1-9][0-9]*)|([0-9]*[1-9][0-9]*\.[0-9]+)|([0-9]*[1-9][0-9]*))$"; break;
                case 9: regex = @"^((-\d+(\.\d+)?)|(0+(\.0+)?))$"; break;
                case 10: regex = @"^(-(([0-9]+\.[0-9]*[1-9][0-9]*)|([0-9]*[1-9][0-9]*\.[0-9]+)|([0-9]*[1-9][0-9]*)))$"; break;
                case 11: regex = @"^(-?\d+)(\.\d+)?$"; break;
                case 12: regex = @"^[A-Z]+$"; break;
                case 13: regex = @"^[a-z]+$"; break;
                case 14: regex = @"^[A-Za-z0-9]+$"; break;
                // The pattern is only lookaheads, so it matches an empty span at the start when
                // the text doesn't begin with a digit and contains none of / | \ @.
                case 15: regex = @"(?=^[^0-9]+)(?=^[^\/|\\\|\||@]+$)"; break;
                // The pattern isn't anchored, so any email-shaped substring inside longer text
                // passes.
                case 16: regex = @"\w+([-+.']\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*"; break;
                // Requires eleven digits starting with 1, with the second and third digits limited
                // to the listed pairs.
                case 32: regex = @"^1([358][0-9]|4[579]|66|7[0135678]|9[89])[0-9]{8}$"; break;
                case 17: regex = @"^[a-zA-z]+://(\w+(-\w+)*)(\.(\w+(-\w+)*))*(\?\S*)?$"; break;
                case 18: regex = @"^[一-龥]+$"; break;
                case 19: regex = @"^(0|[1-9][0-9]*)$"; break;//非负整数

                case 20: regex = @"^[0-9]*$"; break;//非负整数(0< )
                case 21: regex = @"^[0-9]+(\.[0-9]{1,2})?$"; break;//非负浮点数(0<)
                case 22: regex = @"^(0|[1-9][0-9]*)(\.[0-9]{1,2})?$"; break;//非负浮点数
                case 23: regex = @"^(0(\.(0[1-9]|[1-9][0-9]))?|[1-9][0-9]*(\.[0-9]{1,2})?)$"; break;//非负浮点数(0.01以上)
                // A dotted quad without leading zeros, with the first octet 1–255 and the others
                // 0–255.
                case 24: regex = @"^(1\d{2}|2[0-4]\d|25[0-5]|[1-9]\d|[1-9])\.(1\d{2}|2[0-4]\d|25[0-5]|[1-9]\d|\d)\.(1\d{2}|2[0-4]\d|25[0-5]|[1-9]\d|\d)\.(1\d{2}|2[0-4]\d|25[0-5]|[1-9]\d|\d)$"; break;//IP
                case 25: regex = @"^([0-9]|[1-9]\d|[1-9]\d{2}|[1-9]\d{3}|[1-5]\d{4}|6[0-4]\d{3}|65[0-4]\d{2}|655[0-2]\d|6553[0-5])$"; break;//端口
                case 26: regex = @"^[1-9]\d*$"; break;//正整数

                case 30: int i = 0;
                    if (int.TryParse(_value, out i) && (i >= 0 && i < 24))
                        return true;
                    return false;
                case 31: int i1 = 0;
                    if (int.TryParse(_value, out i1) && (i1 >= 0 && i1 < 60))
                        return true;
                    return false;
                default: return true;
            }

            return Regex.Match(_value, regex).Success;
        }


        /// <summary>
        /// 返回DNS
        /// </summary>
        /// <param name="iporaddr">hostname或者IP</param>
        /// <returns></returns>
        public static System.Net.IPAddress base_GetHost(string iporaddr)
        {
            IPAddress ipa = IPAddress.None;

            // A literal IPv4 or IPv6 address is returned without a lookup; otherwise the first
            // address from DNS is used.
            if (IPAddress.TryParse(iporaddr, out ipa))
                return ipa;

            try
            {
                ipa = System.Net.Dns.GetHostEntry(iporaddr).AddressList[0];
            }
            catch { }
            // If the lookup throws, ipa keeps the null written by the failed TryParse, so callers
            // must check for null.
            return ipa;
        }
    }

}
