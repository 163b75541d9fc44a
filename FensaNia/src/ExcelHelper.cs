/*
 * Converts between per-sheet XML fragments and an .xlsx workbook through NPOI. Export parses each
 * fragment, writes a styled header row from Titles, and then XmlToDocument walks the element tree
 * recursively. Child elements whose names appear in Titles become cells on their parent's row, and
 * any other child element starts a new row one level deeper. The fields rowNum, nodedepth and
 * maxDepath carry the walk's position across the recursion and are reset after each sheet, so an
 * instance should not run two exports at once. Import reverses this: DealSheet rebuilds the
 * nesting from the depth column and the order of the rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows;
using System.IO;
using System.Xml.Linq;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using System.Xml;
using NPOI.HSSF.Util;
using NPOI.SS.Util;

namespace FensaNia
{
    public class ExcelHelper
    {
        #region 私有字段
        private IWorkbook workbook;
        /// <summary>
        /// 层级深度
        /// </summary>
        private int maxDepath = 0;

        /// <summary>
        /// 标题
        /// </summary>
        private string[] Titles {
            // Column order is the contract between export and import: index 0 is depth, 1 is the
            // element name, and the last, noderelation at index 20, begins the tree display
            // columns. A new array is built on each access.
            get
            {
                return new string[]{  "nodedepth"
                                     ,"typename"
                                    , "name"
                                    , "jobdesc"
                                    , "progname"
                                    , "para"
                                    , "exppara"
                                    , "agentid"
                                    , "hostuser"
                                    , "period"
                                    , "datetype"
                                    , "maxnum"
                                    , "priority"
                                    , "ignoreerr"
                                    , "cycle"
                                    , "condition"
                                    , "addlimtvalue"
                                    , "monititle"
                                    , "lean"
                                    , "ostr"
                                    , "noderelation"};
            }
        }

        /// <summary>
        /// 当前行计数
        /// </summary>
        private int rowNum = 1;
        /// <summary>
        /// 当前深度
        /// </summary>
        private int nodedepth = 1;
        #endregion 私有字段

        #region 公共方法
        /// <summary>
        /// 将Xml导出到Excel
        /// </summary>
        /// <param name="xmlList">xml文件片段</param>
        /// <param name="filename">文件名称</param>
        /// <returns>是否已写入文件</returns>
        public bool LeadingOutExcel(Dictionary<string, string> xmlList, string filename)
        {
            workbook = new XSSFWorkbook();
            foreach (KeyValuePair<string, string> item in xmlList)
            {
                ISheet sheet = workbook.CreateSheet(item.Key);
                IRow titleRow = sheet.CreateRow(0);

                for (int i = 0; i < Titles.Length; i++)
                {
                    ICell cells = titleRow.CreateCell(i);
                    // Each header cell gets its own style object, all with grey solid fill and
                    // centred text.
                    ICellStyle cellstyle = workbook.CreateCellStyle();
                    cellstyle.FillForegroundColor = HSSFColor.Grey50Percent.Index;
                    cellstyle.FillPattern = FillPattern.SolidForeground;
                    cellstyle.VerticalAlignment = NPOI.SS.UserModel.VerticalAlignment.Center;
                    cellstyle.Alignment = NPOI.SS.UserModel.HorizontalAlignment.Center;
                    cells.CellStyle = cellstyle;
                    cells.SetCellValue(Titles[i]);
                }
              
                LeadingOutExcel(item.Value, sheet);
                // The shared walk state is reset here so the next sheet starts at row 1, depth 1,
                // with no depth carried over.
                rowNum = 1;
                nodedepth = 1;
                maxDepath = 0;
            }
            // Only the file write is guarded; a malformed fragment throws from GetXML and leaves
            // this method without an alert.
            try
            {
                // File.Create overwrites an existing file. Failures are shown to the user.
                FileStream fs = System.IO.File.Create(filename);
                workbook.Write(fs);
                fs.Close();
            }
            catch (IOException ex)
            {
                CIRMessageBox.ShowAlert(ex.Message);
                return false;
            }
            catch (Exception ex)
            {
                CIRMessageBox.ShowAlert(ex.Message);
                return false;
            }
            return true;
        }
        /// <summary>
        /// 导入dom树到Excel
        /// </summary>
        /// <param name="xml">dom树</param>
        /// <param name="sheet">指定的Sheet</param>
        private void LeadingOutExcel(string xml, ISheet sheet)
        {

            // XDocument.Elements() yields only the root element, so each sheet holds one tree
            // whose root is written at depth 1.
            var xes = GetXML(xml).Elements().ToList();
            for (int i = 0; i < xes.Count; i++)
            {
                XmlToDocument(xes[i], sheet, ref nodedepth);
            }
            // The noderelation header cell is merged across as many columns as the deepest level
            // written; a tree reaching depth 3 merges row 0, columns 20 to 22.
            sheet.AddMergedRegion(new CellRangeAddress(0, 0, GetIndex("noderelation"), GetIndex("noderelation") + maxDepath - 1));
        }
        /// <summary>
        ///导出成Doc没有拆分列，这说明int型参数depath在方法外的改变导致后面的Excel该为整个dom树即在同一列
        /// </summary>
        /// <param name="ele"></param>
        /// <param name="sheet"></param>
        /// <param name="depath"></param>
        private void XmlToDocument(XElement ele, ISheet sheet, ref int depath)
        {
            //占位
            if (sheet.GetRow(rowNum - 1)==null)
             {
                 // If the row above the target was never created, rowNum steps back by one so no
                 // empty row is left.
                 rowNum--;
             }

            if (ele.NodeType == XmlNodeType.Element)
            {
                //计算层深
                if (depath > maxDepath) maxDepath = depath;

                IRow row = sheet.CreateRow(rowNum);

                row.CreateCell(GetIndex("typename")).SetCellValue(ele.Name.LocalName);
                row.CreateCell(GetIndex("nodedepth")).SetCellValue(depath);
                // The element name is also written depth-1 columns right of noderelation, so the
                // tree reads indented across columns.
                row.CreateCell(GetIndex("noderelation")+depath-1).SetCellValue(ele.Name.LocalName);
                foreach (var item in ele.Elements())
                {
                    if (item.NodeType == XmlNodeType.Element)
                    {
                        // GetIndex is -1 for names not in Titles, and such children become nested
                        // rows. Example: <a><name>n</name><b><name>m</name></b></a> gives row 1
                        // with depth 1, typename a, name n and a in column 20, then row 2 with
                        // depth 2, typename b, name m and b in column 21.
                        if (GetIndex(item.Name.LocalName) >-1)
                        {
                            row.CreateCell(GetIndex(item.Name.LocalName)).SetCellValue(item.Value);
                        }
                        else {
                            rowNum++;
                            // A copy of the depth is passed by ref, so the deeper level never
                            // changes depath for later siblings.
                            int d = depath+1;
                            XmlToDocument(item, sheet,ref d);
                        }
                    }
                }
            }
        }

        private XDocument GetXML(string xml)
        {
            var xd = XDocument.Parse(xml);
            return xd;
        }
        /// <summary>
        /// 导入Excle为Xml
        /// </summary>
        /// <param name="filename">Excle下的所有Sheet(在CIRTaskView里面传入sheetname和xml片段)</param>
        /// <returns></returns>
        public Dictionary<string, string> LeadingInXml(string filename)
        {
            Dictionary<string, string> ds = new Dictionary<string, string>();
            workbook = new XSSFWorkbook(NPOI.POIXMLDocument.OpenPackage(filename));
            for (int i = 0; i < workbook.NumberOfSheets; i++)
            {
                ISheet sheet = workbook.GetSheetAt(i);
                // Sheet names become dictionary keys; a null sheet aborts the whole import with
                // null rather than a partial result.
                if (sheet == null)
                {
                    return null;
                }
                ds.Add(sheet.SheetName,DealSheet(sheet));
            }
            return ds;
        }

        private string DealSheet(ISheet st)
        {
            string str = string.Empty;
            XDocument xd = System.Xml.Linq.XDocument.Parse("<taskctl></taskctl>");
            List<XElement> elements = new List<XElement>();

            int maxc = 1;//用于计算最大深度
            // Rows are read by index up to PhysicalNumberOfRows-1, which assumes no physically
            // missing rows and a numeric depth in column 0 of each.
            for (int i = 1; i < st.PhysicalNumberOfRows; i++)
            {
                int index = (int)st.GetRow(i).GetCell(0).NumericCellValue; //得到深度
                if (index > maxc) maxc = index;
            }

           // elements holds, per depth, the latest element seen at that depth; the placeholders
           // are overwritten before use when rows come in export order.
           for(int i=0;i<maxc;i++)
            {
                    XElement xe = new XElement("xelement");
                    elements.Add(xe);
            }

            for (int i = 1; i < st.PhysicalNumberOfRows; i++)
            {
                IRow row = st.GetRow(i); //得到一行
                int index = (int)row.GetCell(0).NumericCellValue; //得到深度
                // A depth-d row becomes the current element for level d and is attached to the
                // current element of level d-1, so parentage comes only from row order. A deeper
                // row with no earlier row one level up attaches to a placeholder outside the
                // document and is lost.
                elements[index - 1] = new XElement(row.GetCell(1).StringCellValue);
                if (index == 1)
                {
                    xd.Root.Add(elements[index - 1]);
                }
                else
                {
                    elements[index - 2].Add(elements[index - 1]);
                }
                // Only columns 2 through Titles.Length-2 (name to ostr) are read, so depth, type
                // name and the noderelation display columns don't become child elements.
                for (int j = 2; j < Titles.Length - 1; j++)
                {
                    ICell ic = row.GetCell(j);
                    // 空白、公式等单元格不取值，不能沿用前一列的值
                    str = string.Empty;
                    if (ic != null)
                    {
                        switch (ic.CellType)
                        {
                            case CellType.Unknown: break;
                            case CellType.Numeric:
                                // Numbers go through double.ToString, so a cell holding 5 gives
                                // "5" and 1.5 gives "1.5", in the current culture's format.
                                str = row.GetCell(j).NumericCellValue.ToString();
                                break;
                            case CellType.String:
                                str = row.GetCell(j).StringCellValue;
                                break;
                            case CellType.Formula: break;
                            case CellType.Blank: break;
                            case CellType.Boolean:
                                str = row.GetCell(j).BooleanCellValue.ToString();
                                break;
                            case CellType.Error:
                                str = row.GetCell(j).ErrorCellValue.ToString();
                                break;
                            default:break;
                        }

                    }
                    if (!string.IsNullOrEmpty(str))
                    {  
                        elements[index - 1].Add(new XElement(Titles[j], str));
                    }
                }//列循环

           }

            // Only the first element under the wrapper is returned, which matches the single root
            // that export writes per sheet.
            return xd.Element("taskctl").FirstNode.ToString(); 
        }

        #endregion 公共方法

        #region 私有方法

        //读取指定列-标题
        private int GetIndex(string title)
        {
            return Titles.ToList().IndexOf(title);
        }

        #endregion 私有方法
    }
}
