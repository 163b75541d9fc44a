/*
 * Holds one node's number, type, name, position and the numbers of its parent and children as
 * plain settable properties, with no checks on any of them.
 */
using CIRResources;

namespace ZalteVex
{
    /// <summary>
    /// 节点类型.
    /// </summary>
    public class CDataCtlNodeTop
    {
        private int no;
        private ECtlNodeType nodeType;
        private string name;
        private string parentNo;//父节点的no
        /// <summary>
        /// No is an int but the parent and child links are strings, so finding a related node means
        /// comparing or parsing text.
        /// </summary>
        private string chirdenNo;//子节点的no，用'|'隔离
        private CPoint point;

        public int No { get { return no; } set { no = value; } }
        public ECtlNodeType NodeType { get { return nodeType; } set { nodeType = value; } }
        public string Name { get { return name; } set { name = value; } }
        public string ParentNo { get { return parentNo; } set { parentNo = value; } }
        public string ChirdenNo { get { return chirdenNo; } set { chirdenNo = value; } }
        public CPoint Point { get { return point; } set { point = value; } }
        public int RN { get; set; }
    }
}
