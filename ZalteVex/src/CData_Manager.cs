/*
 * Event argument types describing a module change: which field changed with its old and new text,
 * or which module changed and the kind of change.
 */
using System;
using FensaNia;

namespace ZalteVex
{
    [Serializable]
    public class EventModulFieldValueChangeArgs : EventArgs
    {
        public EModulFieldID ModulFieldID { get; set; }
        public string NewValue { get; set; }
        public string OldValue { get; set; }
    }

    [Serializable]
    public class EventModulCountChangedArgs : EventArgs
    {
        public CData_Modul ChangeModul { get; set; }
        public EModulChangeType ModulChangeType { get; set; }
    }
}
