using System;
using System.ComponentModel;
using System.Globalization;
using System.ComponentModel.Design.Serialization;
using System.Reflection;

namespace Creatives.Windows.Controls
{
    // This class converts the View type to an instance  
    // descriptor, which the designer can save back into  
    // the code as an object.  
    internal class ViewTypeConverter : TypeConverter
    {
        // This method returns true if the type converter  
        // can convert to an instance descriptor, otherwise  
        // it defers to the base implementation.  
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            // An InstanceDescriptor lets the designer write a View into generated code as a
            // constructor call.
            return (destinationType == typeof(InstanceDescriptor)) ||
                base.CanConvertTo(context, destinationType);
        }

        // The ConvertTo method returns the converted  
        // value. In this case it is an instance  
        // descriptor that refers to the View().  
        public override object ConvertTo(ITypeDescriptorContext context,
            CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(InstanceDescriptor))
            {
                ConstructorInfo ci = typeof(View).GetConstructor(
                    Type.EmptyTypes);

                // This describes the parameterless constructor with no arguments. Passing false
                // marks the descriptor as incomplete, so the designer also serializes the view's
                // properties separately.
                return new InstanceDescriptor(ci, null, false);
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
