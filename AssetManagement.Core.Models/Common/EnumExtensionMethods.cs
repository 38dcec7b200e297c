using System.Reflection;

namespace AssetManagement.Core.Common.Services.Utilities
{
    /// <summary>
    /// Kept beside the models, which use it for their failure reasons; the UI calls it as an
    /// extension and as a static method.
    /// </summary>
    public static class EnumExtensionMethods
    {
        /// <summary>
        /// Falls back to the enum member's name when it has no Description attribute. For a value
        /// with no matching named field, such as a combined flag, GetField returns null and this
        /// throws.
        /// </summary>
        public static string GetEnumDescription(this Enum enumValue)
        {
            FieldInfo fieldInfo = enumValue.GetType().GetField(enumValue.ToString());
            System.ComponentModel.DescriptionAttribute[] attributes = (System.ComponentModel.DescriptionAttribute[])fieldInfo.GetCustomAttributes(typeof(System.ComponentModel.DescriptionAttribute), false);

            return attributes.Length > 0 ? attributes[0].Description : enumValue.ToString();
        }
    }
}
