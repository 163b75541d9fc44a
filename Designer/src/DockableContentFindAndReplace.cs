/*
 * Wraps a UserControlFindAndReplace in an AvalonDock DockableContent panel with minimum size and a
 * find-and-replace title. SearchGroup turns the inner control's string range tag into a DealRange
 * value. IsSearch passes the find or replace mode on to the inner control and remembers it.
 */
using System.Windows;
using System.Windows.Controls;
using CIRResources;
using CIRResources.SImageManager;
using System.Windows.Forms.Integration;
using AvalonDock;
using ZalteVex;

namespace Designer
{
    /// <summary>
    /// 在Avlon中的查找与替换操作区
    /// </summary>
    public class DockableContentFindAndReplace : DockableContent
    {
        /// <summary>
        /// 构造方法
        /// </summary>
        public DockableContentFindAndReplace()
        {
			// ucFR is created by its field initializer, which runs before this constructor body,
			// so it already exists here.
			this.ucFR.IsSearch = true;
			this.MinHeight = 350;
			this.MinWidth = 300;
			this.Content = this.ucFR;
            this.Title = "替换与查找";
        }

		/// <summary>
		/// 得到控件对象
		/// </summary>
		public UserControlFindAndReplace FindAndReplace
		{
			get { return this.ucFR; }
		}

		/// <summary>
		/// 查询范围
		/// </summary>
		public DealRange SearchGroup
		{
			get {
				// Every branch below overwrites this initial value. A tag of "currflow" yields
				// DealRange.currflow, while any tag not listed falls to the default and yields
				// allcheckoutopendocument, not allcheckoutflow.
				DealRange mRag = DealRange.allcheckoutflow;
				switch (this.FindAndReplace.SearchGroup)
                {
                    case "currdocument":
                        mRag = DealRange.currdocument;
                        break;
                    case "currflow":
                        mRag = DealRange.currflow;
                        break;
                    case "currapp":
                        mRag = DealRange.currapp;
                        break;
                    case "allopendocument":
                        mRag = DealRange.allopendocument;
                        break;
					case "currcheckoutdocument":
						mRag = DealRange.currcheckoutdocument;
						break;
					case "currcheckoutflow":
						mRag = DealRange.currcheckoutflow;
						break;
					case "allcheckoutflow":
						mRag = DealRange.allcheckoutflow;
						break; 
                    default:
						mRag = DealRange.allcheckoutopendocument;
                        break;
                }
				return mRag;
            }
		}

		bool mIsSearch = false;
        
		/// <summary>
		/// 是否查找
		/// </summary>
		public bool IsSearch
		{
			get { return mIsSearch; }
			set {
                if (value)
                {
					// Both branches pass the value straight to the inner control, whose setter
					// rearranges its layout for find or replace mode.
					this.ucFR.IsSearch = true;
                }
                else
                {
					this.ucFR.IsSearch = false;
                }
				mIsSearch = value; }
		}

		UserControlFindAndReplace ucFR = new UserControlFindAndReplace();

        
    }
}
