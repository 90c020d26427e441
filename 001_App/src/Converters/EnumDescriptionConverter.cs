/*
 * Converts enum values to and from display text using each member's DescriptionAttribute, with
 * string as the only supported type in either direction. ConvertTo finds the member's name and
 * then its attribute, and uses the value's own text when either is missing. ConvertFrom first
 * tries to match a description and then parses the text as a member name.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace Converters
{
    /// <summary>
    /// 使用枚举成员的描述特性进行字符串转换
    /// </summary>
    internal class EnumDescriptionConverter : EnumConverter
    {
        private readonly Type _enumType;

        public EnumDescriptionConverter(Type type) : base(type)
        {
            _enumType = type;
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            // Answers true only for string, replacing the base EnumConverter's answer.
            return destinationType == typeof(string);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            // A value that matches no named member makes GetName return null, and it is then
            // returned as its text. Flag combinations fall into this case.
            var name = Enum.GetName(_enumType, value);
            if (name == null)
            {
                return value.ToString();
            }
            var field = _enumType.GetField(name);
            var description = (DescriptionAttribute)Attribute.GetCustomAttribute(field, typeof(DescriptionAttribute));
            // A member without a DescriptionAttribute converts to its plain name through ToString.
            if (description == null)
            {
                return value.ToString();
            }
            return description.Description;
        }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            // If two members share a description, the first field returned wins.
            foreach (var field in _enumType.GetFields())
            {
                var description = (DescriptionAttribute)Attribute.GetCustomAttribute(field, typeof(DescriptionAttribute));
                if (description != null && (string)value == description.Description)
                {
                    return Enum.Parse(_enumType, field.Name);
                }
            }
            // A non-string value makes the cast throw InvalidCastException, and null becomes an
            // empty string, which Enum.Parse rejects with ArgumentException.
            return Enum.Parse(_enumType, (string)value ?? string.Empty);
        }
    }
}
