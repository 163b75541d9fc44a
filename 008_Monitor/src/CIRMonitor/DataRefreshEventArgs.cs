using System;
using CIRMonitor;

namespace CIRMonitor
{
    /// <summary>
    /// 数据刷新事件触发器
    /// </summary>
    public class DataRefreshEventArgs : EventArgs
    {
        /// <summary>
        /// Holds the type string given to the constructor, which stores it unchanged.
        /// </summary>
        public string RunType; //监控运行段类型

        /// <summary>
        /// 数据刷新事件触发器
        /// </summary>
        /// <param name="executeType"></param>
        public DataRefreshEventArgs(string executeType)
        {
            RunType = executeType;           
        }
    }
}

/// <summary>
/// 数据刷新事件
/// </summary>
/// <param name="sender"></param>
/// <param name="e"></param>
public delegate void DataRefreshEventHandler(object sender, DataRefreshEventArgs e);
