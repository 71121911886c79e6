using System;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;

namespace PAlpha;

/// <summary>
/// Shows each member of an enum by the text of its Description attribute, or by its name when it
/// has none.
/// </summary>
public class EnumNameConverter : EnumConverter
{
    public EnumNameConverter(Type type)
        : base(type)
    {
    }

    public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
    {
        if (destinationType == typeof(string) && value != null)
        {
            FieldInfo field = EnumType.GetField(value.ToString());
            DescriptionAttribute description = field == null ? null :
                (DescriptionAttribute)Attribute.GetCustomAttribute(field, typeof(DescriptionAttribute));
            if (description != null)
                return description.Description;
        }
        return base.ConvertTo(context, culture, value, destinationType);
    }
}
