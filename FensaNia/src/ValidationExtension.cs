/*
 * Validates one named property of any object against that property's validation attributes and
 * turns the first failure into an exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel.DataAnnotations;

namespace FensaNia
{
    public static class ValidationExtension
    {
        /// <summary>
        /// 值校验，用法：
        /// [MaxLength(25)][CustomInput(EInputMode.MAIL)][Required]
        /// public string EMail { get; set; }
        /// this.ValidateProperty("EMail");
        /// </summary>
        public static bool ValidateProperty(this Object obj, string propertyName)
        {
            if (string.IsNullOrEmpty(propertyName))
                return false;
            // propertyName must name a public property of obj's runtime type; otherwise
            // GetProperty returns null and this line throws.
            object value = obj.GetType().GetProperty(propertyName).GetValue(obj, null);
            var validationContext = new ValidationContext(obj, null, null) { MemberName = propertyName };
          var errorResults = new List<ValidationResult>();

          // A value whose text contains '&' or '|' is refused before any attribute runs.
          if (value != null && !(value.ToString().IndexOf('&') == -1 && value.ToString().IndexOf('|') == -1))  //名称不能包含特殊字符两个符号
            throw new CIRException("不能包含特殊字符");

            var result = Validator.TryValidateProperty(value, validationContext, errorResults);
            // A failure throws with the first error message, so apart from an empty name the
            // method either returns true or throws.
            if (errorResults.Count > 0)
            {
                  throw new CIRException(errorResults.First().ErrorMessage);
            }
            return result;
        }
    }
}
