/*
 * Keeps a generic rooted tree of CTreeListNode objects, linked by Parent, FirstChild and sibling
 * Prev/Next pointers, along with a node count and a cached preorder list of node data. Inserts
 * under or beside an existing node, deletes and moves first confirm, by a full walk from the root,
 * that the anchor node belongs to this tree. They then relink pointers, adjust the count by the
 * size of the affected subtree and rebuild the cache. MoveTo is a Delete followed by one insert,
 * and it carries the subtree along.
 */
using System;
using System.Collections.Generic;

    namespace FensaNia
    {
      /// <summary>
     /// 树
     /// </summary>
     [Serializable]
    public class CTreeList<T>:IDisposable
    {
     private CTreeListNode<T> mRoot;
     /// <summary>
     /// Counts all nodes including the root. It is kept in step by adding or subtracting a
     /// subtree's Descendant count plus one on each change.
     /// </summary>
     private int mCount;
     private int indexno;

     /// <summary>
     /// Holds the preorder snapshot of node data. It is replaced by a new list on every rebuild, so
     /// a list obtained earlier from ToList does not see later changes.
     /// </summary>
     private List<T> mlist =new List<T>();
	 public CTreeList()
	 {
	   mRoot=null;
	   mCount=0;
	 }

     public CTreeList(T data)
	 {
	   mRoot=new CTreeListNode<T>(data);
	   mCount=1;
	 }

	 /// <summary>
	 /// The given node becomes the root: its parent and sibling links are cut, its child links are
	 /// kept, and the count covers the whole subtree. For example, a node with two children and one
	 /// grandchild gives a count of 4.
	 /// </summary>
	 public CTreeList(CTreeListNode<T> newnode)
	 {
	   newnode.Parent=null;
	   newnode.Next=null;
	   newnode.Prev=null;
	   mRoot=newnode;
	   mCount=newnode.Descendant.Count+1;
	 }

	 /// <summary>
	  ///私有方法：查找节点
	  /// </summary>
	  private CTreeListNode<T> FindNodeByData(CTreeListNode<T> treenode,T Data)
	  {
        // Searches in preorder and returns the first node whose Data Equals the argument. Nodes
        // with null Data are never matched, so searching for null returns null.
        if(treenode==null)
		  return null;

		if(treenode.Data!=null)
		  if(treenode.Data.Equals(Data))
  		     return treenode;

		CTreeListNode<T> node;
		List<CTreeListNode<T>> lstchildren=treenode.Children;
		for(int a=0;a<lstchildren.Count;a++)
		{
		  node=FindNodeByData(lstchildren[a],Data);
          if(node!=null)
		    return node;
		}
		return null;
	  }

     
	 ///私有方法：确定一个节点是否该树的子节点
	 ///
 	 private bool IsSelfNode(CTreeListNode<T> treenode,CTreeListNode<T> node)
	 {
        // Tests membership by reference, walking the whole subtree below treenode. Its cost grows
        // with the size of the tree, and it runs before every structural change.
        if(treenode==null)
		  return false;
		if(treenode == node)
		  return true;

		List<CTreeListNode<T>> lstchildren= treenode.Children;
		for(int a=0;a<lstchildren.Count;a++)
		{
		  if(IsSelfNode(lstchildren[a],node))
		    return true;	
		}
		return false;
	 }

	 ///插入一个节点
	 ///
	 private CTreeListNode<T> Add(CTreeListNode<T> parent,CTreeListNode<T> node)
	 {
	   // A null parent is accepted only while the tree is empty; the node then becomes the root.
	   if((parent==null) && (mRoot!=null))
	   {
         throw(new CIRException("已经存在根节点",EExcptionType.etyCIRSysErr)) ;
	   }
	   
	   if(parent==null)
	   {
	     node.Prev = null;
	     node.Next = null;
	     node.Parent = null;
	     mRoot=node;
         mCount=node.Descendant.Count+1;
	     InnerToList();
		 return node;
	   }


	   if(IsSelfNode(mRoot,parent)==false)
	   {
          throw(new CIRException("父节点不是该树中节点",EExcptionType.etyCIRSysErr)) ;
	   }
	   
	   
	   node.Parent=parent;
	   node.Prev=null;
	   node.Next=null;
	   CTreeListNode<T> lastchild=parent.TailChild;
	   if(lastchild==null)
	   {
	     parent.FirstChild=node;
	   }
	   else
	   {
	     lastchild.Next=node;
		 node.Prev=lastchild;
	   }
	   // The node may bring its own subtree, so all its descendants are counted too; for example,
	   // a node with 3 descendants adds 4.
	   mCount+=node.Descendant.Count+1;
	   InnerToList();
	   return node;
	 }
	 

	 /// <summary>
	 ///插入一个节点，在指定节点pos之前
	 /// </summary>
	 private CTreeListNode<T> InsertBefore(CTreeListNode<T> pos,CTreeListNode<T> node)
	 {
	   if(IsSelfNode(mRoot,pos)==false)
	   {
	     return null;	
	   }
       
	   // The root cannot have siblings, so inserting beside it is refused with null, as is a pos
	   // that is not in the tree.
	   if(pos==mRoot)
	   {
	     return null;
	   }

	   mCount+=node.Descendant.Count+1;
	   node.Parent=pos.Parent;
	   node.Next=pos;
	   node.Prev=pos.Prev;

	   // When pos is the first child, the parent's FirstChild must move to the new node, or the
	   // rebuilt child chain would skip it.
	   if(pos.Prev==null)
	   {
	     pos.Parent.FirstChild=node;
		 pos.Prev=node;
	   }
	   else
	   {
         pos.Prev.Next=node;
		 pos.Prev=node;
	   }
	   InnerToList();
	   return node;
	 }

	 /// <summary>
	 ///插入一个节点，在指定节点pos之后
	 /// </summary>
	 public CTreeListNode<T> InsertAfter(CTreeListNode<T> pos,CTreeListNode<T> node)
	 {
	   if(IsSelfNode(mRoot,pos)==false)
	   {
 		 return null;
	   }
	   
	   if(pos==mRoot)
	   {
	     return null;
	   }	 	 

	   mCount+=node.Descendant.Count+1;
	   node.Parent=pos.Parent;
	   node.Next=pos.Next;
	   node.Prev=pos;

	   if(pos.Next==null)
	   {
	     pos.Next=node;
	   }
	   else
	   {
		 pos.Next.Prev=node;
	     pos.Next=node;
	   }
	   InnerToList();
	   return node;
	 }
	    
     #region 公开的属性
    
	  /// <summary>公开属性： 节点总数 </summary>
     public int Count
	 {
	   get{return mCount;}
	 }
	   
	 /// <summary>公开属性： 根节点 </summary>
	 public CTreeListNode<T> Root
	 {
	   get{return mRoot;}
	 }	  
     #endregion 

	  #region 公开方法                    
	  /// <summary>
	  ///增加一个节点：data，不包含子节点
	  /// </summary>
	   public CTreeListNode<T> Add(CTreeListNode<T> parent,T data)
	 {
        CTreeListNode<T> node=new CTreeListNode<T>(data);
        return Add(parent,node);
	 }

     /// <summary>
     /// 树 to list
     /// </summary>
     /// <returns></returns>
     public List<T> ToList()
	 {
       return mlist;
	 }

     private void InnerToList()
     {
       mlist =new List<T>();
       tolist(mRoot);
     }

     private void tolist(CTreeListNode<T> currnode)
     {
       if(currnode==null)
         return;
       try
       {
       mlist.Add(currnode.Data);
       List<CTreeListNode<T>> lstchildren=currnode.Children;
       for(int a=0;a<lstchildren.Count;a++)
       {
         tolist(lstchildren[a]);
       }
       }
       catch
       {
       }
     }    

     /// <summary>
	  ///删除一个节点,包括所有的子节点
	  /// </summary>
	 public CTreeListNode<T> Delete(CTreeListNode<T> node)
	 {
	   // Detaches the node together with its whole subtree. The node's own child links remain, so
	   // the returned node can be reinserted with its descendants, as MoveTo does.
	   if (IsSelfNode(mRoot,node)==false)
	   {
	     return null;
	   }	
	   
	   int delcount=node.Descendant.Count+1;

	   mCount-=delcount;

	   // 改变节点间的关系

	   if(node==mRoot)
	   {
          // Deleting the root empties the tree, so the count is forced to 0 regardless of the
          // subtraction above.
          mRoot=null;
		  mCount=0;
	   }
	   else if (node.Prev==null)
	   {
         node.Parent.FirstChild=node.Next;
	     if(node.Next!=null)
		   node.Next.Prev=null;
	   }
	   else
	   {
         node.Prev.Next=node.Next;
		 if(node.Next!=null)
		   node.Next.Prev=node.Prev;
	   }  
	   
     
	   node.Parent=null;
       InnerToList();
       return node;
     }

	  /// <summary>
	  ///查找一个节点
	  /// </summary>
	  public CTreeListNode<T> FindNode(T Data)
	  {        
         return FindNodeByData(mRoot,Data);            
	  }

	  /// <summary>
	 ///插入一个节点，在指定节点pos之前
	 /// </summary>
	 public CTreeListNode<T> InsertBefore(CTreeListNode<T> pos,T data)
	 {
         CTreeListNode<T> node=new CTreeListNode<T>(data);
         return InsertBefore(pos,node);
	 }

	 /// <summary>
	 ///插入一个节点，在指定节点pos之后
	 /// </summary>
	 public CTreeListNode<T> InsertAfter(CTreeListNode<T> pos,T data)
	 {
	     CTreeListNode<T> node=new CTreeListNode<T>(data);
         return InsertAfter(pos,node);   
     }
	  
      /// <summary>
      /// 移动
      /// </summary>
      /// <param name="frompos"></param>
      /// <param name="topos"></param>
      /// <param name="insertway"></param>
      /// <returns></returns>
     public bool MoveTo(CTreeListNode<T> frompos ,CTreeListNode<T> topos,ENodeInsertWay insertway)
     {
       // Returns false and leaves the tree unchanged when either node is outside the tree, the
       // nodes are the same, or topos lies inside frompos's subtree (found by walking topos's
       // ancestors). Every other node has the root as an ancestor, so the root itself can never be
       // moved.
       if (IsSelfNode(mRoot,frompos)==false ||
                     IsSelfNode(mRoot,topos)==false)
       {
         return false;
       }

       // 不能移动到自己 
       if (frompos==topos)
       {
         return false;
       }

       // 不能移动到自己的儿子节点里
       CTreeListNode<T> parent=topos.Parent ;
       while(parent!=null)
       {
         if (parent==frompos)
         {
           return false;
         }
         parent=parent.Parent ;
       }

       if (topos == this.Root && insertway != ENodeInsertWay.Center)
       {
         return false;
       }

       if (frompos.Prev == topos && insertway == ENodeInsertWay.Bottom)
       {
         return false;
       }

       if (frompos.Next == topos && insertway == ENodeInsertWay.Top)
       {
         return false;
       }

       Delete(frompos);

       // Center makes frompos the last child of topos, Top inserts it before topos, and Bottom or
       // any other value inserts it after topos. Each insert adds back the subtree size that
       // Delete removed.
       switch (insertway)
       {
         case ENodeInsertWay.Center:
           Add(topos,frompos);
           break;
         case ENodeInsertWay.Top:
           InsertBefore(topos,frompos);
           break;
         default:
           InsertAfter(topos,frompos);
           break;
       }

       InnerToList();
       return true;
     }

	  /// <summary>
	  ///清掉所有节点
	  /// </summary>
	  public void Clear()
	 {
	   mRoot=null;
	   mCount=0;
       InnerToList();
	 }

     public List<T> AllNodeList
     {
       get {return ToList();}
     }

     /// <summary>
     /// 索引号，for treeview 编写
     /// </summary>
     /// <param name="node"></param>
     /// <returns></returns>
     public int Index(CTreeListNode<T> node)
     {
       // Returns the node's zero-based preorder position, or -1 if absent. For a root R with
       // children A (which has child A1) and B, Index(B) counts R, A and A1 and returns 3.
       indexno = 0;
       return index(mRoot,node);
     }

     private int index(CTreeListNode<T> currnode,CTreeListNode<T> node)
     {
       if(currnode==null) return -1;

       if(currnode==node)
       {
         return indexno;
       }

       indexno++;

       List<CTreeListNode<T>> tmplist=currnode.Children;
       for(int a=0;a<tmplist.Count;a++)
       {
         if (index(tmplist[a],node)>=0)
         {
           return indexno;
         }
       }
       return -1;
     }

	  #endregion

      public void Dispose()
      {
        
      }
    }

  }
