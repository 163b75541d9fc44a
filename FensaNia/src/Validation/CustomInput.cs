/*
 * Validation attributes for string properties. Each one rejects null and any value that is not a
 * string, then applies its own check and supplies a fixed or computed error text. CustomInput
 * passes the EInputMode number to PubBase.base_ValidateUserInput and takes its error text from the
 * mode via GetDescription.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace FensaNia.Validation
{
    /// <summary>
    /// 校验特殊的值是否填写正确，如邮箱/IP/端口号/手机等
    /// </summary>
    public class CustomInput : ValidationAttribute
    {
        EInputMode mode;

        /// <summary>
        /// The parameterless form uses NAME mode, value 15.
        /// </summary>
        public CustomInput() : this(EInputMode.NAME) { }

        public CustomInput(EInputMode _mode)
        {
            mode = _mode;
        }

        public override bool IsValid(object value)
        {
            if (value == null) return false;

            if (!value.GetType().Equals(typeof(string)))
                return false; //类型不一致，校验为false

            return PubBase.base_ValidateUserInput(value.ToString(), (int)this.mode);   
        }
        public override string FormatErrorMessage(string name)
        {
            return this.mode.GetDescription();
        }
    }
    /// <summary>
    /// 检验有值
    /// </summary>
    public class NotNull : ValidationAttribute
    {
        public override bool IsValid(object value)
        {
            if (value == null) return false;

            if (!value.GetType().Equals(typeof(string)))
                return false; //类型不一致，校验为false

            // Whitespace-only text counts as empty, so a string of spaces fails.
            return !string.IsNullOrEmpty(value.ToString()) && !string.IsNullOrWhiteSpace(value.ToString());
        }
        public override string FormatErrorMessage(string name)
        {
            return string.Format("该值不能为空");
        }
    }
    /// <summary>
    /// 无特殊字符
    /// </summary>
    public class NonSpecialChar : ValidationAttribute
    {
        public override bool IsValid(object value)
        {
            if (value == null) return false;

            if (!value.GetType().Equals(typeof(string)))
                return false; //类型不一致，校验为false

            // Only the two characters '&' and '|' are rejected, so an empty string passes.
            return value.ToString().IndexOf('&') == -1 && value.ToString().IndexOf('|') == -1;
        }
        public override string FormatErrorMessage(string name)
        {
            return string.Format("不能包含特殊字符");
        }

    }
    /// <summary>
    /// 校验文本最大长度
    /// </summary>
    public class MaxLength : ValidationAttribute
    {
        private int maxlen;
        /// <summary>
        /// Stores the length of the last value checked so FormatErrorMessage can report it. For
        /// example, with maxlen 25 a 30-character value gives false and a message quoting 25 and
        /// 30. Because the attribute instance holds this field, the message reflects whichever
        /// value was validated last.
        /// </summary>
        private int mylen;
        public MaxLength(int _max)
        {
            maxlen = _max;
        }

        public override bool IsValid(object value)
        {
            if (value == null) return false;

            if (!value.GetType().Equals(typeof(string)))
                return false; //类型不一致，校验为false
            mylen = value.ToString().Length;
            return mylen <= maxlen;
        }

        public override string FormatErrorMessage(string name)
        {
            return string.Format("最大长度不能大于{0}个字符，当前为{1}个字符", maxlen, mylen);
        }
    }
}
