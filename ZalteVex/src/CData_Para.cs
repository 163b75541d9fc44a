/*
 * Holds one parameter: its name, value, type, encryption flag and description, linked to the
 * CDataContainer_Para that created it. The name, value and description setters assign the new
 * value and check it against the property's attributes. On failure they restore the previous value
 * and show an error. The name msystime is special: its value always reads as the current local
 * time. Display properties turn the type and encryption flag into labels and mask encrypted
 * values.
 */
using System;
using FensaNia.Validation;
using FensaNia;
using CIRResources;

namespace ZalteVex
{
    [Serializable]
    public class CData_Para
    {
        /// <summary>
        /// 构遗程摘要
        /// </summary>
        public CData_Para()
        {
        }
        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="parent">父对象</param>
        /// <param name="para">变量定义结构</param>
        public CData_Para(CDataContainer_Para parent, StructPara para)
        {
            // ParaName is set before mParent, so the duplicate-name check in its setter does not
            // run during construction; ParaValue still goes through validation.
            this.ParaName = para.ParaName;
            mParent = parent;
            this.mParaType = para.ParaType;
            this.ParaValue = para.ParaValue;
            this.mIsEncryption = para.IsEncryption;
            this.mDesc = para.Desc;
        }


        #region 变量
        string mParaName;
        string mParaValue;
        bool mIsEncryption;
        ParaType mParaType;
        CDataContainer_Para mParent;
        string mDesc;
        #endregion

        /// <summary>
        /// 应用类名称
        /// </summary>
        public string AppName
        {
            get
            {
                if (mParent == null) return null;
                return mParent.AppName;
            }
        }

        /// <summary>
        /// 流程类名称
        /// </summary>
        public string FlowName
        {
            get
            {
                if (mParent == null) return null;
                return mParent.FlowName;
            }
        }
        /// <summary>
        /// 参数名
        /// </summary>
        [MaxLength(50)]
        [CustomInput(EInputMode.NAME)]
        [NotNull]
        public string ParaName
        {
            get
            {
                return mParaName;
            }
            set
            {
                var tValue = mParaName;
                // An unchanged name returns at once; a name already present in the parent shows an
                // alert and is refused.
                if (tValue != value)
                {
                    if ((mParent != null) && (mParent.GetByName(value) != null))
                    {
                        //有相同的变量名，就不要修改了
                        CIRMessageBox.ShowAlert("所属控制容器内已有重名变量");
                        return;
                    }
                }
                else
                {
                    return;
                }
                mParaName = value;

                try
                {
                    this.ValidateProperty("ParaName");
                }
                catch (Exception mError)
                {
                    mParaName = tValue;
                    CIRMessageBox.ShowError(mError.Message);
                }
            }
        }

        /// <summary>
        /// 变量值
        /// </summary>
        [MaxLength(200)]
        public string ParaValue
        {
            get
            {
                // For msystime the stored value is ignored. The current local time is returned as
                // year, month, day, 24-hour hour, minute and second, each zero-padded, making 14
                // digits.
                if (mParaName == "msystime")
                {
                    return DateTime.Now.ToString("yyyyMMddHHmmss");
                }
                else
                {
                    return mParaValue;
                }
            }
            set
            {
                var tValue = mParaValue;
                mParaValue = value;

                try
                {
                    this.ValidateProperty("ParaValue");
                }
                catch (Exception mError)
                {
                    mParaValue = tValue;
                    CIRMessageBox.ShowError(mError.Message);
                }
            }
        }

        /// <summary>
        /// 数值显示描述
        /// </summary>
        public string ValueShowDesc
        {
            get
            {
                // Encrypted values show a fixed mask of eight asterisks. Otherwise ParaValue is
                // shown, so msystime displays the current time.
                if (mIsEncryption)
                {
                    return "********";
                }
                else
                {
                    return ParaValue;
                }
            }
        }


        /// <summary>
        /// 变量类型
        /// </summary>
        public ParaType Type
        {
            get
            {
                return mParaType;
            }
            set
            {
                mParaType = value;
            }
        }

        /// <summary>
        /// 变量类型描述
        /// </summary>
        public string TypeDesc
        {
            get
            {
                // The date and cont types get their own labels; every other type shows the
                // plain-variable label.
                if (mParaType == ParaType.date)
                {
                    return "逻辑日期";
                }
                else if (mParaType == ParaType.cont)
                {
                    return "常    量";
                }
                else
                {
                    return "普通变量";
                }
            }

        }

        /// <summary>
        /// 加密描述
        /// </summary>
        public string EncrDesc
        {
            get
            {
                if (mIsEncryption)
                {
                    return "是";
                }
                else
                {
                    return "否";
                }
            }
        }

        /// <summary>
        /// 是否加密
        /// </summary>
        public bool IsEncryption
        {
            get
            {
                return mIsEncryption;
            }
            set
            {
                mIsEncryption = value;
            }
        }

        /// <summary>
        /// 父對象
        /// </summary>
        public CDataContainer_Para Parent
        {
            get
            {
                return mParent;
            }
        }

        /// <summary>
        /// 描述
        /// </summary>
        [MaxLength(100)]
        public string Desc
        {
            get
            {
                return mDesc;
            }
            set
            {
                // Desc is assigned before validation so the attributes see the new text; a failure
                // restores the old text.
                var tValue = mDesc;
                mDesc = value;

                try
                {
                    this.ValidateProperty("Desc");
                }
                catch (Exception mError)
                {
                    mDesc = tValue;
                    CIRMessageBox.ShowError(mError.Message);
                }
            }
        }
    }
}
