/*
 * Event data for flow changes: which field changed with boxed old and new values, and which flow
 * was added to or deleted from a container.
 */
namespace ZalteVex
{
    using FensaNia;
    using System;

    [Serializable]
    public class EventFlowFieldValueChangeArgs : EventArgs
    {
        public EFlowFieldID FlowFieldID { get; set; }
        public Object NewValue { get; set; }
        public Object OldValue { get; set; }
    }

    [Serializable]
    public class EventFlowCountChangedArgs : EventArgs
    {
        public CData_Flow ChangeFlow { get; set; }
        public EFlowChangeType FlowChangeType { get; set; }
    }


}
