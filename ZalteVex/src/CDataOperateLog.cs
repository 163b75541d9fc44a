/*
 * Holds one operator action log entry: when it happened, the user and user type, a description,
 * three index strings, a JYM code with its description, and a row number. It only stores values.
 * Formatting, and what the codes mean, are left to whoever fills and reads it.
 */
using System;

namespace ZalteVex
{
    /// <summary>
    /// 操作员操作日志
    /// </summary>
    public class CDataOperateLog
    {
        /// <summary>
        /// 发生的时间
        /// </summary>
        private DateTime operTime;
        public DateTime OperTime
        {
            get { return operTime; }
            set { operTime = value; }
        }

        /// <summary>
        /// 用户名称
        /// </summary>
        private string username;
        public string Username
        {
            get { return username; }
            set { username = value; }
        }
 
        /// <summary>
        /// 操作描述 {[操作时间(单位时分秒)]}{[用户名]}，于[时间] [操作描述]
        /// </summary>
        private string operInfo;
        public string OperInfo
        {
            get { return operInfo; }
            set { operInfo = value; }
        }

        /// <summary>
        /// 用户类型
        /// 5 = 管理员
        ///10 = 操作员
        ///11 = 操控员
        ///12 = 监控员
        ///21 = 维护员
        /// </summary>
        private string userType;
        /// <summary>
        /// UserType is a string even though the listed types are numbers, so callers compare it
        /// with text such as "5" or "10", not with integers.
        /// </summary>
        public string UserType
        {
            get { return userType; }
            set { userType = value; }
        }

        /// <summary>
        /// 索引1
        /// </summary>
        private string index1;
        /// <summary>
        /// Unlike the indexes of CDataCtlResource, these start as null, not as empty strings.
        /// </summary>
        public string Index1
        {
            get { return index1; }
            set { index1 = value; }
        }

        /// <summary>
        /// 索引2
        /// </summary>
        private string index2;
        public string Index2
        {
            get { return index2; }
            set { index2 = value; }
        }

        /// <summary>
        /// 索引3
        /// </summary>
        private string index3;
        public string Index3
        {
            get { return index3; }
            set { index3 = value; }
        }

        /// <summary>
        /// 对应TCC562D中的JYM
        /// </summary>
        private int jym;
        /// <summary>
        /// Jym and Jymdesc are separate fields, and nothing here keeps the description in step with
        /// the code. Set both together.
        /// </summary>
        public int Jym
        {
            get { return jym; }
            set { jym = value; }
        }

        /// <summary>
        /// 对应TCC562D中的JYM所对应的中文描述
        /// </summary>
        private string jymdesc;
        public string Jymdesc
        {
            get { return jymdesc; }
            set { jymdesc = value; }
        }

        /// <summary>
        /// 序号
        /// </summary>
        public int RN { get; set; }
    }
}
