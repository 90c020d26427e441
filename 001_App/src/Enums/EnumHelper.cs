using System;

namespace Enums
{
    public static class EnumHelper
    {
		/// <summary>열거형 값의 Description 특성 문자열을 가져옵니다. 없으면 값 이름을 반환합니다.</summary>
		/// <typeparam name="T0">열거형 타입</typeparam>
		/// <param name="enumValue">열거형 값</param>
		/// <returns>Description 문자열</returns>
        public static string GetDescription<T0>(T0 enumValue)
        {
            Type type = typeof(T0);

            if (!type.IsEnum)
            {
                // Only enum types are accepted; any other T throws even though the signature
                // allows it.
                throw new InvalidOperationException();
            }

            // Fails for values that do not name a single field, such as combined flags or
            // undefined numbers: GetField returns null and the attribute lookup then throws.
            var enumInfo = type.GetField(enumValue.ToString());

            var enumAttribute = Attribute.GetCustomAttribute(enumInfo, typeof(System.ComponentModel.DescriptionAttribute)) as System.ComponentModel.DescriptionAttribute;

            if (enumAttribute != null)
            {
                return enumAttribute.Description;
            }

            return enumValue.ToString();
        }
    }
}
