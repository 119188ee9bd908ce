/*
 * Helpers for enum values: they turn a member into display text through its DescriptionAttribute,
 * and test or edit flag bits by unboxing to int. The text helpers fall back to the "G" name when
 * no attribute applies. The bit helpers work only for enums whose underlying type is int.
 */
using System;
using System.ComponentModel;

namespace Vellevex.ERP.Model.Extensions
{
    using Enum = System.Enum;

    public static class EnumExtensions
    {
        public static string GetDescription(this Enum value)
        {
            var type = value.GetType();

            // GetName returns null for values that are not one defined member, such as combined
            // flags, and those go straight to the fallback.
            var name = Enum.GetName(type, value);

            if (name != null)
            {
                var field = type.GetField(name);

                if (field != null)
                {
                    if (Attribute.GetCustomAttribute(field, typeof(DescriptionAttribute)) is DescriptionAttribute attr)
                    {
                        return attr.Description;
                    }
                }
            }

            // For a [Flags] combination this gives a comma-separated list of member names.
            return value.ToString("G");
        }

        public static string GetResourceDescription(this Enum value, Type resourceType)
        {
            var type = value.GetType();

            var name = Enum.GetName(type, value);

            if (name != null)
            {
                var field = type.GetField(name);

                if (field != null)
                {
                    if (Attribute.GetCustomAttribute(field, typeof(DescriptionAttribute)) is DescriptionAttribute attr)
                    {
                        // The attribute text is looked up as the name of a static field on
                        // resourceType, then as a static property. The value's string is returned,
                        // or null when the value is null; if neither member exists, the "G" name
                        // is used.
                        var fieldResource = resourceType.GetField(attr.Description);

                        if (fieldResource != null)
                        {
                            return fieldResource.GetValue(null)?.ToString();
                        }
                        else
                        {
                            var property = resourceType.GetProperty(attr.Description);

                            if (property != null)
                            {
                                return property.GetValue(null)?.ToString();
                            }
                        }
                    }
                }
            }

            return value.ToString("G");
        }

        public static bool Has<T>(this Enum type, T value)
        {
            try
            {
                if (value == null)
                    return false;

                // True when every bit of value is set in type, so a zero value is always
                // contained. Non-int enums fail to unbox and the catch turns that into false.
                return ((int)(object)type & (int)(object)value) == (int)(object)value;
            }
            catch
            {
                return false;
            }
        }

        public static bool Is<T>(this Enum type, T value)
        {
            try
            {
                if (value == null)
                    return false;

                // Compares the underlying ints, so members of two enum types with the same number
                // count as equal.
                return (int)(object)type == (int)(object)value;
            }
            catch
            {
                return false;
            }
        }

        public static T Add<T>(this Enum type, T value)
        {
            try
            {
                if (value == null)
                    return value;

                // ORs the bits and unboxes the int as T; any cast failure is raised as an
                // ArgumentException.
                return (T)(object)((int)(object)type | (int)(object)value);
            }
            catch (Exception ex)
            {
                throw new ArgumentException($"Could not append value from enumerated type '{typeof(T).Name}'.", ex);
            }
        }

        public static T Remove<T>(this Enum type, T value)
        {
            try
            {
                if (value == null)
                    return value;

                // Clears the bits of value from type.
                return (T)(object)((int)(object)type & ~(int)(object)value);
            }
            catch (Exception ex)
            {
                throw new ArgumentException($"Could not remove value from enumerated type '{typeof(T).Name}'.", ex);
            }
        }
    }
}
