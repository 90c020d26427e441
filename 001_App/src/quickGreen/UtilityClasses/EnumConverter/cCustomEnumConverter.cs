/*
 * Converts enum values to and from display strings through their DescriptionAttribute text.
 * ConvertTo maps a value to its member's description, falling back to ToString when the value has
 * no named member or the member has no description. ConvertFrom scans the type's fields for a
 * matching description and otherwise parses the string as a member name or number. Only string is
 * offered as a source or destination type.
 */
using System;
using System.ComponentModel;

using quickGreen.SettingsAndDefaults;
using quickGreen.JunctionModelGeometry.TrafficGeometry;


namespace quickGreen.UtilityClasses.EnumConverter
{
    //Create Converter for Enum
    public class cCustomEnumConverter : System.ComponentModel.EnumConverter
    {
        /// <summary>
        /// The base stores the type as EnumType, which every conversion below reflects over.
        /// </summary>
        public cCustomEnumConverter(Type type) : base(type)
        {
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destType)
        {
            return destType == typeof(string);
        }

        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destType)
        {
            // A value that is not a defined member makes GetName return null, and it is then
            // returned as its text.
            var name = Enum.GetName(EnumType, value);
            if (name == null)
            {
                return value.ToString();
            }
            var field = EnumType.GetField(name);
            // A member without a Description falls back to its plain name through ToString.
            var attribute = Attribute.GetCustomAttribute(field, typeof(DescriptionAttribute)) as DescriptionAttribute;
            if (attribute != null)
                return attribute.Description;
            else
                return value.ToString();
        }
        
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type srcType)
        {
            return srcType == typeof(string);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            // GetFields also returns the enum's value__ field, which has no Description and is
            // skipped by the null check.
            var fields = EnumType.GetFields();
            foreach (var field in fields)
            {
                var attribute = Attribute.GetCustomAttribute(field, typeof(DescriptionAttribute)) as DescriptionAttribute;
                if (attribute != null)
                {
                    // Matching is exact and case-sensitive, and with duplicate descriptions the
                    // first field found wins; "Always, ignoring threshold" gives
                    // AlwaysApplyIntergreenAdjustment.
                    if ((string)value == attribute.Description)
                        return Enum.Parse(EnumType, field.Name);
                }
            }
            
            // With no description matched, a member name such as UseFrontStopLine or a numeric
            // string such as "1" still converts; a null value is replaced by an empty string
            // before parsing.
            return Enum.Parse(EnumType, (string)value ?? string.Empty);
        }

    }
}
