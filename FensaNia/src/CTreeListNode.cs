/*
 * Tree node holding one data value and links to its parent, its first child and its neighbouring
 * siblings. Children are not stored separately; they are rebuilt by following FirstChild along
 * Next whenever Children, ChildCount, TailChild or Descendant is read, so relinking done from
 * outside shows up immediately.
 */
using System;
using System.Collections.Generic;

namespace FensaNia
{
  /// <summary>
  /// 树
  /// </summary>
  [Serializable]
  public class CTreeListNode<T>
  {
    #region 公开属性
    public CTreeListNode<T> Parent;
    public CTreeListNode<T> Next;
    public CTreeListNode<T> Prev;
    public CTreeListNode<T> FirstChild;
    /// <summary>
    /// Reused buffer returned by Children. It is cleared and refilled on every read of Children,
    /// ChildCount or TailChild on this node, so a list held by a caller changes under it.
    /// </summary>
    private List<CTreeListNode<T>> mChildren;
    private List<CTreeListNode<T>> mDescendant;

    private CTreeListNode<T> mTailChild;


    /// <summary>
    /// 内部结构
    /// </summary>
    private void InitNode()
    {
      mData = default(T);
      Parent = null;
      Next = null;
      Prev = null;
      FirstChild = null;
      mTailChild = null;
      mChildren = new List<CTreeListNode<T>>();
      mDescendant = new List<CTreeListNode<T>>();
    }
    //内部结构：
    private void GenChildren()
    {
      mChildren.Clear();
      for(CTreeListNode<T> node=FirstChild;node!=null;node=node.Next)
      {
        mChildren.Add(node);
      }
    }
    //内部结构
    private void GenDescendant(CTreeListNode<T> parent)
    {
      // Collects every node below parent in preorder, excluding parent itself. A node with
      // children A (which has child A1) and B yields A, A1, B.
      if (parent.ChildCount == 0)
      {
        return;  
      }
      foreach(CTreeListNode<T> child in parent.Children)
      {
        mDescendant.Add(child);
        GenDescendant(child);
      }
    }
    #endregion

    #region 公开属性
    /// <summary>
    /// 节点数据
    /// </summary>
    private T mData;
    public T Data
    {
      get { return mData; }
      set { mData = value; }
    }

    /// <summary>
    /// Walks the whole child chain to find the last child, since no tail pointer is kept; it
    /// returns null when there are no children.
    /// </summary>
    public CTreeListNode<T> TailChild
    {
      get
      {
        GenChildren();
        int count = mChildren.Count;
        if (count > 0)
        {
          return mChildren[count - 1];
        }
        return null;
      }
    }

    /// <summary>
    ///公开属性： 孩子结点
    /// </summary>
    public List<CTreeListNode<T>> Children
    {
      get 
      {  
        mChildren.Clear();
        GenChildren();      
        return mChildren;
      }
    }

    /// <summary>
    ///公开属性： 孩子结点的个数
    /// </summary>
    public int ChildCount 
    {
      get 
      {        
        GenChildren();  
        return mChildren.Count;
      }
    }
        
    /// <summary>
    ///公开属性： 子孙节点
    /// </summary>
    public List<CTreeListNode<T>> Descendant 
    {
      get 
      {    
        mDescendant.Clear();
        GenDescendant(this);
        return mDescendant;
      }
    }

    #endregion

    /// <summary>
    /// 默认构造函数
    /// </summary>
    public CTreeListNode()
    {
      InitNode();
    }
    /// <summary>
    /// 构造函数
    /// </summary>
    /// <param name="data"></param>
    public CTreeListNode(T data)
    {
      InitNode();
      mData=data;
    }
  }
}
