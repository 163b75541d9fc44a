/*
 * Describes one application: its name, remark, numeric ID, linked control node, owning container,
 * and its own containers of flows and parameters. The name and remark setters write the new value
 * and run attribute validation. If validation throws, they restore the old value and show an error
 * box.
 */
using System;
using FensaNia;
using FensaNia.Validation;

namespace ZalteVex
{
    [Serializable]
    public class CData_App
    {
        private string mAppName;
        private string mAppBZ;
        /// <summary>
        /// -1 marks an unassigned ID; CDataContainer_App.Add replaces any value of zero or less
        /// with a generated one.
        /// </summary>
        private int mAppID = -1;
        private CData_CtlNode mCtlNode;
        private CDataContainer_App mParent;
        private CDataContainer_Flow mDataContainer_Flow;
        private CDataContainer_Para mDataContainer_AppPara;
        
        [MaxLength(20)]
        [CustomInput(EInputMode.NAME)]
        [NotNull]
        public string AppName
        {
            get
            {
                return mAppName;
            }
            set
            {
                string BackUp = mAppName;
                // Setting the current name again does nothing, which also keeps the duplicate
                // check below from finding this app itself.
                if (BackUp == value)
                {
                    return;
                }
                // The duplicate check runs only when a parent container is set; an app built with
                // the parameterless constructor accepts any name.
                if ((mParent != null) && (mParent.GetByName(value) != null))
                {
                    CIRMessageBox.ShowAlert("平台内已有重名工程");
                    return;
                }
                mAppName = value;
                //注解验证属性
                try
                {
                    // Checks the attributes on AppName: at most 20 characters, NAME input mode and
                    // not null.
                    ValidationExtension.ValidateProperty(this, "AppName");
                }
                catch (Exception ex)
                {
                    mAppName = BackUp;
                    CIRMessageBox.ShowError(ex.Message);
                }
            }
        }
        public CData_CtlNode CtlNode
        {
            get
            {
                return mCtlNode;
            }
            set
            {
                mCtlNode = value;
            }
        }
        [MaxLength(100)]
        public string AppBZ
        {
            get
            {
                return mAppBZ;
            }
            set
            {
                // There is no same-value shortcut here; every assignment is validated against the
                // 100-character limit.
                string BackUp = mAppBZ;
                mAppBZ = value;
                //注释验证器
                try
                {
                    ValidationExtension.ValidateProperty(this, "AppBZ");
                }
                catch (Exception ex)
                {
                    mAppBZ = BackUp;
                    CIRMessageBox.ShowError(ex.Message);
                }
            }
        }
        public int AppID
        {
            get
            {
                return mAppID;
            }
            set
            {
                mAppID = value;
            }
        }
        public CDataContainer_App Parent
        {
            get
            {
                return mParent;
            }
            set
            {
                mParent = value;
            }
        }
        public CDataContainer_Flow DataContainer_Flow
        {
            get
            {
                return mDataContainer_Flow;
            }
        }
        public CDataContainer_Para DataContainer_AppPara
        {
            get
            {
                return mDataContainer_AppPara;
            }
        }
        //构造器
        public CData_App()
        {
            // Leaves Parent null; CDataContainer_App.Add sets it when the app is stored.
            mDataContainer_Flow = new CDataContainer_Flow(this);
            mDataContainer_AppPara = new CDataContainer_Para(this);
        }
        
        /// <summary>
        /// 单独使用的构造，设置parent 与子容器
        /// </summary>
        /// <param name="parent"></param>
        public CData_App(CDataContainer_App parent)
        {
            // Parent is set first, so the duplicate-name check works as soon as a name is
            // assigned.
            Parent = parent;
            mDataContainer_Flow = new CDataContainer_Flow(this);
            mDataContainer_AppPara = new CDataContainer_Para(this);
        }
    }
}
