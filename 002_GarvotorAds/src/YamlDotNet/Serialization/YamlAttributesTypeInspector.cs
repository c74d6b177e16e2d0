/*
 * Wraps another type inspector and applies YAML attributes to the properties it returns:
 * properties carrying the ignore attribute are dropped, each remaining one is wrapped in a new
 * descriptor that takes type override, order, scalar style and alias from a member attribute, and
 * the list is sorted by order.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using YamlDotNet.Serialization.TypeInspectors;

namespace YamlDotNet.Serialization
{
    /// <summary>
    /// Extension of an ITypeInspector that allows the usage of YamlAttributes for configuring the serialization.
    /// </summary>
    public sealed class YamlAttributesTypeInspector : TypeInspectorSkeleton
    {
        private readonly ITypeInspector innerTypeDescriptor;

        public YamlAttributesTypeInspector(ITypeInspector innerTypeDescriptor)
        {
            this.innerTypeDescriptor = innerTypeDescriptor;
        }

        public override IEnumerable<IPropertyDescriptor> GetProperties(Type type, object container)
        {
            // These LINQ steps run lazily on each enumeration; OrderBy is stable, so properties
            // with equal Order values keep the inner inspector's sequence.
            return innerTypeDescriptor.GetProperties(type, container)
                .Where(p => p.GetCustomAttribute<YamlIgnoreAttribute>() == null)
                .Select(p =>
                {
                    var propertyDescriptor = new PropertyDescriptor(p);
                    var memberAttribute = p.GetCustomAttribute<YamlMemberAttribute>();

                    if (memberAttribute != null)
                    {
                        if (memberAttribute.SerializeAs != null)
                        {
                            propertyDescriptor.TypeOverride = memberAttribute.SerializeAs;
                        }

                        // Order and scalar style are copied whenever the attribute exists, even
                        // when they are left at the attribute's defaults.
                        propertyDescriptor.Order = memberAttribute.Order;
                        propertyDescriptor.ScalarStyle = memberAttribute.ScalarStyle;

                        if (memberAttribute.Alias != null)
                        {
                            propertyDescriptor.Name = memberAttribute.Alias;
                        }
                    }


                    return (IPropertyDescriptor)propertyDescriptor;
                }).OrderBy(p => p.Order);
        }
    }
}
