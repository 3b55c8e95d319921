/*
 * Extension that returns an enum value's DataAnnotations Display name, or the value's plain
 * ToString text when no usable name exists.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Reflection;

namespace ADFastReporter.Utils
{
    public static class EnumExtensions
    {
        public static string GetDisplayName(this Enum enumValue)
        {
            // Flag combinations and undefined values produce a ToString with no matching member,
            // so the chain yields null and the fallback below applies.
            var name = enumValue.GetType()
                .GetMember(enumValue.ToString())
                .FirstOrDefault()?
                .GetCustomAttribute<DisplayAttribute>()?
                .GetName();
            if (string.IsNullOrEmpty(name) )
            {
                name = enumValue.ToString();
            }

            return name;
        }
    }
}
