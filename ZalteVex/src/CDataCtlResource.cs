/*
 * Holds one resource summary row for page binding: name, ID, type, match info, up to three index
 * strings and a row number. The read-only Path joins the indexes with slashes and stops at the
 * deepest non-empty level. Tag carries any extra object a page attaches.
 */
using System;
using FensaNia;

namespace ZalteVex
{
    /// <summary>
    /// 资源概况对象
    /// </summary>
    public class CDataCtlResource
    {
        //为页面绑定设置的标签属性
        public object Tag { get; set; }

        private string name;
        /// <summary>
        /// 名称
        /// </summary>
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        private string id;
        /// <summary>
        /// 资源ID
        /// </summary>
        public string Id
        {
            get { return id; }
            set { id = value; }
        }

        private CIRObjectType type;
        /// <summary>
        /// 资源类型
        /// </summary>
        public CIRObjectType Type
        {
            get { return type; }
            set { type = value; }
        }

        private string matchinfo;
        /// <summary>
        /// 资源匹配信息
        /// </summary>
        public string Matchinfo
        {
            get { return matchinfo; }
            set { matchinfo = value; }
        }

        /// <summary>
        /// The three indexes start as empty strings, not null, so an unset level reads as empty.
        /// </summary>
        private string index1 = "";
        /// <summary>
        /// 索引1
        /// </summary>
        public string Index1
        {
            get { return index1; }
            set { index1 = value; }
        }

        private string index2 = "";
        public string Index2
        {
            get { return index2; }
            set { index2 = value; }
        }

        private string index3 = "";
        public string Index3
        {
            get { return index3; }
            set { index3 = value; }
        }

        public string Path
        {
            get
            {
                // Index3 decides the depth first, and a lower empty level is still written: Index1
                // "a", Index2 empty and Index3 "c" give the Path "a//c".
                if (!string.IsNullOrEmpty(index3))
                {
                    return string.Format("{0}/{1}/{2}", index1, index2, index3);
                }
                else if (!string.IsNullOrEmpty(index2))
                {
                    return string.Format("{0}/{1}", index1, index2);
                }
                else
                {
                    // With neither Index2 nor Index3 set, Path is Index1 alone, which is an empty
                    // string if Index1 is empty or null.
                    return string.Format("{0}", index1);
                }
            }
        }

        public int RN { get; set; }
    }
}
