/*
 * Checks XML text only for being well formed, by loading it into an XmlDocument; nothing is built
 * from the result. Parse errors go into the shared compile error container with the exception's
 * line number and message, and the method returns false.
 */
namespace ZalteVex
{
    using FensaNia;
    using System;
    using System.Xml;


    /// <summary>
    /// XML解析功能类
    /// </summary>
    [Serializable]
    public class XMLCompile
    {
        private CDataContainer_CompileErrInfo mErrInfoContainer;

        #region 共有方法


        /// <summary>
        /// 文件编译
        /// </summary>
        public bool Compile(string XMLString)
        {
            XmlDocument xmlDoc = new XmlDocument();
            try
            {
                xmlDoc.LoadXml(XMLString);
                return true;
            }
            catch (XmlException excp)
            {
                // This overload records the error with no module attached.
                this.mErrInfoContainer.Add(null, excp.LineNumber, EComileInfoType.Error, excp.Message);
                return false;
            }
        }

        /// <summary>
        /// 编译TCC流程
        /// </summary>
        public bool Compile(CData_Modul mModul)
        {
            XmlDocument xmlDoc = new XmlDocument();
            try
            {
                // Null or empty module XML returns false without recording an error; only a parse
                // failure is recorded, against the module.
                if (!string.IsNullOrEmpty(mModul.XMLString))
                {
                    xmlDoc.LoadXml(mModul.XMLString);
                    return true;
                }
            }
            catch (XmlException excp)
            {
                this.mErrInfoContainer.Add(mModul, excp.LineNumber, EComileInfoType.Error, excp.Message);
            }
            return false;
        }
        #endregion

        #region 构造函数

        public XMLCompile(CDataContainer_CompileErrInfo container)
        {
            this.mErrInfoContainer = container;
        }
        #endregion
    }
}
