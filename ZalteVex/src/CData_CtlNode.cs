/*
 * Describes one control node: its identity, address, run limits, drawing position and enable
 * state. It also owns three child containers, for node parameters, orchestration info and event
 * pairing, each built with this node as owner. The name, description and IP setters assign the
 * value, validate the property's attributes, and roll back with an error box on failure. The name
 * setter also refuses a name already used in the parent container. Clone makes a deep copy through
 * binary serialization.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using FensaNia;
using FensaNia.Validation;

namespace ZalteVex
{
    [Serializable]
    public class CData_CtlNode:ICloneable
    {
        private CData_CtlNode mLastNode;
        private string mName;
        private string mDesc = string.Empty;
        private string mIP;
        private int mPort;
        private CDataContainer_CtlNode mParent;
        private CDataContainer_Para mDataContainer_CtlNodePara;
        private CDataContainer_OstrInfo mDataContainer_OstrInfo;
        private CDataContainer_EventInfo mDataContainer_EventInfo;
        private ECtlNodeType mCtlNodeType;
        private ECtlNodeState mState = ECtlNodeState.cnsRun;
        private ECtlNodeEnable mEnable;
        /// <summary>
        /// These are the defaults until a positive value is set: 10 parallel runs, 120 for the
        /// error reset interval and 100 for Maxvirresval. Their setters ignore zero and negative
        /// values.
        /// </summary>
        private int mMaxParallel = 10;
        private int mResetErrorInterval = 120;
        private int mMaxvirresval = 100;

        /// <summary>
        /// Stays 0 until CDataContainer_CtlNode.Add assigns a free ID; nodes seeded by Open keep 0.
        /// </summary>
        public int CtlID { get; set; }
        public bool IsDrawTail { get; set; }

        public int MaxParallel
        {
            get
            {
                return mMaxParallel;
            }
            set
            {
                // A zero or negative value is dropped without notice, so the previous limit stays
                // in force.
                if (value > 0)
                {
                    mMaxParallel = value;
                }
            }
        }

        public int ResetErrorInterval
        {
            get
            {
                return mResetErrorInterval;
            }
            set
            {
                if (value > 0)
                {
                    mResetErrorInterval = value;
                }
            }
        }

        /// <summary>
        /// Unlike MaxParallel and ResetErrorInterval, these three integers accept any value,
        /// including zero and negatives.
        /// </summary>
        public int ScanProcInterval { get; set; }
        
        public int LogSaveDays { get; set; }

        public int HisSaveDays { get; set; }

        [MaxLength(30)]
        [CustomInput(EInputMode.NAME)]
        [NotNull]
        public string Name
        {
            get
            {
                return mName;
            }
            set
            {
                string BackUp = mName;
                // Re-setting the current name returns early, so the duplicate check does not match
                // this node itself.
                if (BackUp == value)
                {
                    return;
                }

                // Without a parent, as after the parameterless constructor, no duplicate check is
                // made.
                if ((mParent != null) && (mParent.GetByName(value) != null))
                {
                    CIRMessageBox.ShowAlert("平台内已有重名控制节点");
                    return;
                }
                mName = value;

                //注释验证属性
                try
                {
                    // Validates the attributes on Name: at most 30 characters, NAME input mode and
                    // not null.
                    ValidationExtension.ValidateProperty(this, "Name");
                }
                catch (Exception ex)
                {
                    mName = BackUp;
                    CIRMessageBox.ShowError(ex.Message);
                }
            }
        }

        [MaxLength(100)]
        public string Desc
        {
            get
            {
                return mDesc;
            }
            set
            {
                string BackUp = mDesc;
                mDesc = value;
                //注释验证属性
                try
                {
                    ValidationExtension.ValidateProperty(this, "Desc");
                }
                catch (Exception ex)
                {
                    mDesc = BackUp;
                    CIRMessageBox.ShowError(ex.Message);
                }
            }
        }

        [MaxLength(20)]
        [CustomInput(EInputMode.IPV4)]
        public string IP
        {
            get
            {
                return mIP;
            }
            set
            {
                string BackUp = mIP;
                mIP = value;
                //注释验证属性
                try
                {
                    // Validates at most 20 characters in IPV4 input mode; on failure the previous
                    // address is restored.
                    ValidationExtension.ValidateProperty(this, "IP");
                }
                catch (Exception ex)
                {
                    mIP = BackUp;
                    CIRMessageBox.ShowError(ex.Message);
                }
            }
        }
        /// <summary>
        /// Port is stored without any range check.
        /// </summary>
        public int Port
        {
            get
            {
                return mPort;
            }
            set
            {
                mPort = value;
            }
        }
        public ECtlNodeState State
        {
            get
            {
                return mState;
            }
            set
            {
                mState = value;
            }
        }

        public ECtlNodeEnable Enable
        {
            get
            {
                return mEnable;
            }
            set
            {
                mEnable = value;
            }
        }
        public CData_CtlNode LastCtlNode
        {
            get
            {
                return mLastNode;
            }
            set
            {
                mLastNode = value;
            }
        }
        public int MapNo { get; set; }
        public CPoint Pos { get; set; }
        public CPoint DrawPos { get; set; }
        public int Maxvirresval
        {
            get
            {
                return mMaxvirresval;
            }
            set
            {
                if (value > 0)
                    mMaxvirresval = value;
            }
        }
        public CDataContainer_CtlNode Parent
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
        public CDataContainer_Para DataContainer_CtlNodePara
        {
            get
            {
                return mDataContainer_CtlNodePara;
            }
        }
        public CDataContainer_OstrInfo DataContainer_OstrInfo
        {
            get
            {
                return mDataContainer_OstrInfo;
            }
        }
        public CDataContainer_EventInfo DataContainer_EventInfo
        {
            get
            {
                return mDataContainer_EventInfo;
            }
        }

        public ECtlNodeType CtlNodeType
        {
            get
            {
                return mCtlNodeType;
            }
            set
            {
                mCtlNodeType = value;
            }
        }

        /// <summary>
        /// Display text derived from Enable; it has no setter and changes only when Enable does.
        /// </summary>
        public string StrEnable
        {
            get
            {
                // Any state other than Y shows the disabled text.
                switch(mEnable)
                {
                    case ECtlNodeEnable.Y:
                        return "生效";
                    default:
                        return "禁用";
                }
            }
        }

        public CData_CtlNode(CDataContainer_CtlNode parent)
        {
            // Each child container receives this node, which is how CDataContainer_EventInfo
            // reaches the model root.
            mParent = parent;
            mDataContainer_CtlNodePara = new CDataContainer_Para(this);
            mDataContainer_OstrInfo = new CDataContainer_OstrInfo(this);
            mDataContainer_EventInfo = new CDataContainer_EventInfo(this);
        }

        /// <summary>
        /// Leaves Parent null, so the Name setter skips its duplicate check until a container is
        /// assigned.
        /// </summary>
        public CData_CtlNode()
        {
            mDataContainer_CtlNodePara = new CDataContainer_Para(this);
            mDataContainer_OstrInfo = new CDataContainer_OstrInfo(this);
            mDataContainer_EventInfo = new CDataContainer_EventInfo(this);

        }

        /// <summary>
        /// Deep copy: serializes the object graph reachable from this node into a memory stream,
        /// rewinds, and deserializes it. Every object reached through fields, child containers
        /// included, comes back as a new instance rather than a shared reference.
        /// </summary>
        public object Clone()
        {
            MemoryStream ms = new MemoryStream();
            BinaryFormatter formater = new BinaryFormatter();
            formater.Serialize(ms, this);
            // Rewinding is required because Serialize leaves the stream position at the end of the
            // written data.
            ms.Seek(0, SeekOrigin.Begin);
            object returnobj = formater.Deserialize(ms);
            ms.Close();
            return returnobj;
        }
    }
}
