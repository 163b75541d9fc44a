/*
 * Keeps a doubly linked list of DubListNode<T> objects and updates the public head, tail and count
 * fields together on every insert and delete. All insertions go through AddNode, which splices a
 * new node between two neighbours and moves head or tail when a neighbour is null. All removals go
 * through Delete, which first walks from head to confirm the node belongs to this list, then
 * relinks both sides and disposes the node. Lookups also walk from head, so their cost grows with
 * the list length. Clear and Dispose empty the list by deleting the current head until none is
 * left.
 */
using System;
using System.Collections.Generic;

namespace FensaNia
{
    /// <summary>
    /// 双向链表
    /// </summary>
    /// <typeparam name="T">存结点 DubListNode<T>指向内存地址</typeparam>
    public class Dublist<T> : IDisposable
    {
        /// <summary>
        /// 记录链表表头
        /// </summary>
        public DubListNode<T> head;

        /// <summary>
        /// 记录链表表尾，便于添加节点
        /// </summary>
        public DubListNode<T> tail;

        /// <summary>
        /// 链表节点数
        /// </summary>
        public int count;

        /// <summary>
        /// 默认构造函数
        /// </summary>
        public Dublist()
        {
            count = 0;
            head = null;
            tail = null;
        }

        /// <summary>
        /// 删除所有节点
        /// </summary>
        public void Clear()
        {
            DubListNode<T> deletenode = head;

            // Head is re-read after each Delete because Delete moves head to the old second node;
            // the loop ends when the last deletion sets head to null.
            while (deletenode != null)
            {
                Delete(deletenode);
                deletenode = head;
            }
        }

        /// <summary>
        /// 在链表中间增加节点
        /// </summary>
        /// <param name="nprev">当前节点的上一节点</param>
        /// <param name="nnext">当前节点的下一节点</param>
        /// <param name="pdata">当前节点数据</param>
        /// <returns>增加节点的地址</returns>
        private DubListNode<T> AddNode(DubListNode<T> nprev, DubListNode<T> nnext, T pdata)
        {
            // The caller must pass two nodes that are adjacent in this list (nprev.next == nnext),
            // or null for the missing side at either end, otherwise the links stop agreeing with
            // head, tail and count.
            DubListNode<T> nodenew = new DubListNode<T>(pdata);

            nodenew.next = nnext;
            nodenew.prev = nprev;

            count++;

            if (nprev == null) //如果前驱节点为空，说明是链表的表头结点
            {
                head = nodenew; //则头结点指向新加的结点
            }
            else //如果前驱节点不为空
            {
                nprev.next = nodenew; //则把前驱结点的后继结点指向新肩的节点
            }

            if (nnext == null)
            {
                tail = nodenew; //新加的节点的后驱结点为空，则把新加节点搁置成表尾
            }
            else
            {
                nnext.prev = nodenew; //否则把后驱结点的前驱结点指向新加节点
            }

            // The returned node is the handle that Delete, RemoveAt, InsertBefore and InsertAfter
            // expect.
            return nodenew;
        }

        /// <summary>
        /// 释放内存--删除已知地址的节点
        /// </summary>
        /// <param name="freenode">要删除的地址</param>
        /// <returns>删除的节点数据</returns>
        public T Delete(DubListNode<T> freenode)
        {
            // A null node yields default(T), and so does a node the walk below doesn't find; in
            // both cases nothing changes. Callers can't tell either case from a removed node whose
            // data is default(T).
            if (freenode == null)
            {
                return default(T);
            }
            else
            {
                //在链表中搜索要删除的节点，判断此节点是否在本链表中。
                //不在试返回空，不用释放内存。
                DubListNode<T> tmpnode = head;

                // Each node is compared with freenode using ==, so removing the head is found at
                // once while removing the tail costs a full pass.
                while (tmpnode != null)
                {
                    if (tmpnode == freenode)
                    {
                        count--;

                        // Relinking is done in two independent halves: this one fixes what points
                        // forward to freenode (head or prev.next), the one below fixes what points
                        // back to it (tail or next.prev). A sole node takes both null branches and
                        // leaves head and tail null.
                        if (freenode.prev == null) //如果节点的前驱节点为空(说明此节点是链表的表头节点)
                        {
                            head = freenode.next;  //所以连表的表头指向删除节点的后驱节点

                            if (freenode.next == null) //如果此节点的后驱节点为空(说明是链表中唯一的节点)
                            {
                                head = null;          //则链表的表头为空
                                tail = null;          //表尾为空
                            }
                            else  //如果有后驱节点
                            {
                                freenode.next.prev = null; //则把后驱节点的前驱节点字段设置为空
                            }
                        }
                        else //如果节点的前驱节点不是空(链表中间节点)
                        {
                            freenode.prev.next = freenode.next;  //删除节点的后继指向删除节点的前驱
                                                                 //链表中至少有两个或两个以上
                                                                 //现在是两个以上
                        }
                        if (freenode.next == null) //(删除节点的)后驱节点为空(表示是链表的表尾节点)
                        {
                            tail = freenode.prev;     //则链表的表尾结点指向删除节点的前驱节点

                            if (freenode.prev == null) //链表中的唯一节点
                            {
                                head = null;          //所以连表头为空
                                tail = null;          //尾也为空
                            }
                            else
                            {
                                freenode.prev.next = null; //否则，把前驱节点的后驱节点字段设置为空
                            }
                        }
                        else
                        {
                            freenode.next.prev = freenode.prev; //和上面的情形向反
                        }

                        // Data is read before Dispose so it can still be returned after the node
                        // is released.
                        T temp = freenode.data;
                        freenode.Dispose(); //释放内存

                        freenode = null;

                        return temp;
                    }
                    else
                    {
                        tmpnode = tmpnode.next;
                    }
                }
                return default(T);
            }
        }

        /// <summary>
        /// 删除表头节点
        /// </summary>
        /// <returns></returns>
        public T RemoveHead()
        {
            return Delete(head);
        }

        /// <summary>
        /// 删除链表中的最后一个节点
        /// </summary>
        /// <returns></returns>
        public T RemoveTail()
        {
            return Delete(tail);
        }

        /// <summary>
        /// 删除链表中的某个节点
        /// </summary>
        /// <param name="nodepos">被删节点的地址</param>
        /// <returns></returns>
        public T RemoveAt(DubListNode<T> nodepos)
        {
            return Delete(nodepos);
        }

        /// <summary>
        /// 删除当前结点及之后的所有结点
        /// </summary>
        /// <param name="nodepos">当前结点位置-带数据</param>
        public void RemovFrom(DubListNode<T> nodepos)
        {
            // nodepos must not be null. The guard only checks that some node holds equal data;
            // removal then pops tails until the popped tail Equals nodepos. Example: for A,B,C,D
            // and nodepos B, D and C are removed, then B, leaving A.
            if (Index(nodepos.data) < 0) return;
            while (true)
            {
                if (tail.Equals(nodepos)) { RemoveTail(); break; }
                RemoveTail();
            }
        }

        /// <summary>
        /// 在链表前面增加节点
        /// </summary>
        /// <param name="pdata">增加的数据</param>
        /// <returns>节点地址</returns>
        public DubListNode<T> AddHead(T pdata)
        {
            // With the current head as the next neighbour the new node becomes head; on an empty
            // list head is null, so AddNode also sets tail.
            return AddNode(null, head, pdata);
        }

        /// <summary>
        /// 在链表最后增加节点
        /// </summary>
        /// <param name="pdata">增加数据</param>
        /// <returns>节点的地址</returns>
        public DubListNode<T> AddTail(T pdata)
        {
            // With tail as the previous neighbour the new node becomes tail, and on an empty list
            // also head.
            return AddNode(tail, null, pdata);
        }

        /// <summary>
        /// 在节点前增加节点
        /// </summary>
        /// <param name="nodepos">当前节点的地址</param>
        /// <param name="pdata">增加节点的数据</param>
        /// <returns>增加节点的地址</returns>
        public DubListNode<T> InsertBefore(DubListNode<T> nodepos, T pdata)
        {
            // When nodepos is null the new node goes at the head, before the current first node.
            DubListNode<T> prevpos;

            if (nodepos != null)
            {
                prevpos = nodepos.prev; //确定当前节点的前驱节点
            }
            else
            {
                prevpos = null;
            }

            DubListNode<T> nextpos = nodepos ?? head;

            // For a non-null nodepos the new node goes between nodepos.prev and nodepos, which
            // satisfies AddNode's adjacency rule.
            return AddNode(prevpos, nextpos, pdata);
        }

        /// <summary>
        /// 在节点后增加节点
        /// </summary>
        /// <param name="nodepos">当前节点的地址</param>
        /// <param name="pdata">增加节点的数据</param>
        /// <returns>增加节点的地址</returns>
        public DubListNode<T> InsertAfter(DubListNode<T> nodepos, T pdata)
        {
            DubListNode<T> prevpos;
            DubListNode<T> nextpos;

            if (nodepos != null)
            {
                nextpos = nodepos.next; //确定当前节点的后驱节点
            }
            else
            {
                nextpos = null;
            }

            // A null nodepos gives prevpos = tail and nextpos = null, so the call acts like
            // AddTail.
            prevpos = nodepos ?? tail;

            return AddNode(prevpos, nextpos, pdata);
        }

        /// <summary>
        /// 查找第i个节点
        /// </summary>
        /// <param name="i">节点下表位置从0开始</param>
        /// <returns>节点的地址</returns>
        public DubListNode<T> IndexOf(int i)
        {
            // Indices are zero-based. Any i above count+1 returns here without walking; i equal to
            // count or count+1 runs the walk, which ends and returns null.
            if (i - 1 > count)
            {
                return null;
            }

            if (i < 0)
            {
                return null;
            }
            int counter = 0;
            DubListNode<T> tmpnode = head;
            while (tmpnode != null)
            {
                if (counter == i)
                {
                    return tmpnode;
                }
                else
                {
                    tmpnode = tmpnode.next;
                }

                counter++;
            }
            return null;
        }

        /// <summary>
        /// 取得data下表位置
        /// </summary>
        /// <param name="data"></param>
        /// <returns>-1则不存在</returns>
        public int Index(T data)
        {
            int counter = 0;
            DubListNode<T> tmpnode = head;
            while (tmpnode != null)
            {
                // Matching calls Equals on the stored data, so every node visited must hold
                // non-null data; the first match's zero-based position is returned.
                if (tmpnode.data.Equals(data))
                {
                    return counter;
                }

                tmpnode = tmpnode.next;

                counter++;
            }

            return -1;
        }

        /// <summary>
        /// 取得节点
        /// </summary>
        /// <param name="data"></param>
        /// <returns>不存在则返回NULL</returns>
        public DubListNode<T> GetNodeByData(T data)
        {
            // Absent data gives Index -1, and IndexOf returns null for negative indices; with
            // duplicates the first equal node is returned. The list is walked twice.
            return IndexOf(Index(data));
        }

        public List<T> AllDataList
        {
            get
            {
                // A new List is built on each read, giving a head-to-tail snapshot that later list
                // changes don't affect.
                List<T> lst = new List<T>();
                DubListNode<T> tmpnode = head;
                while (tmpnode != null)
                {
                    lst.Add(tmpnode.data);

                    tmpnode = tmpnode.next;
                }
                return lst;
            }
        }

        #region IDisposable 成员

        /// <summary>
        /// 释放列表
        /// </summary>
        public void Dispose()
        {
            // Clear removes through Delete, so every node is also disposed.
            Clear();
        }

        #endregion IDisposable 成员
    }
}
