using System;

namespace FensaNia
{
    /// <summary>
    /// 双向链表节点
    /// </summary>
    /// <typeparam name="T">节点数据类型</typeparam>
    public class DubListNode<T> : IDisposable
    {
        /// <summary>
        /// 后继节点
        /// </summary>
        public DubListNode<T> next;

        /// <summary>
        /// 前驱节点
        /// </summary>
        public DubListNode<T> prev;

        /// <summary>
        /// 节点数据
        /// </summary>
        public T data;

        public DubListNode(T pdata)
        {
            data = pdata;
            next = null;
            prev = null;
        }

        /// <summary>
        /// 断开链接并释放数据
        /// </summary>
        public void Dispose()
        {
            next = null;
            prev = null;
            data = default(T);
        }
    }
}
