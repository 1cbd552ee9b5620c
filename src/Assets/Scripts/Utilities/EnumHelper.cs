using System;
using System.ComponentModel;
using System.Linq;

namespace Assets.Scripts.Utilities
{
    /// <summary>
    /// Enum extention
    /// </summary>
    public static class EnumHelper
    {
        /// <summary>
        /// Extention for enum, gets description
        /// </summary>
        /// <param name="enumVal">Extention from this enum value</param>
        /// <returns></returns>
        public static string GetEnumMemberDescription(this Enum enumVal)
        {
            var type = enumVal.GetType();
            var memInfo = type.GetMember(enumVal.ToString());
            var attributes = memInfo[0].GetCustomAttributes(typeof(DescriptionAttribute), false);
            return attributes.Length > 0 ? ((DescriptionAttribute)attributes[0]).Description : null;
        }
    }
}
