/*
 * Two plain carriers with the same fields: the first is passed to AddCompileInfo handlers, the
 * second is stored in CData_CompileInfo's list. flowname defaults to empty.
 */
using System;

namespace ZalteVex
{
    [Serializable]
    public class EventAddCompileInfoArgs : EventArgs
    {
        public string msg;
        public int delay;
        public string flowname=string.Empty;
    }

    [Serializable]
    public class FlowCompileInfo
    {
        public string msg;
        public int delay;
        public string flowname=string.Empty;
    }
}
