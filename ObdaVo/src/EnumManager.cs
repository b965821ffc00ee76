/*
 * Maps each keyboard layout value to the view model type that implements it. Each enum field is
 * tagged with a private attribute, and GetKeyboardViewModelType reads that attribute back through
 * reflection, giving null when the field has no tag.
 */
namespace ObdaVo
{
    using ObdaVo.ViewModels.KeyboardViewModels;
    using System;
    using System.Linq;

    public class EnumManager
    {
        [AttributeUsage(AttributeTargets.Field)]
        private class KeyboardViewModelTypeAttribute : Attribute
        {
            private Type _keyboardViewModelType;

            public KeyboardViewModelTypeAttribute(Type keyboardViewModelType)
            {
                _keyboardViewModelType = keyboardViewModelType;
            }
        }

        public static Type GetKeyboardViewModelType(KeyboardType keyboardType)
        {
            Type keyboardViewModelType = null;
            // Finds the enum member's field by its name and reads the attribute data without
            // creating attribute instances. A value with no named member has no field, so GetField
            // returns null and this line throws.
            foreach (var attribute in keyboardType.GetType().GetField(keyboardType.ToString()).GetCustomAttributesData())
            {
                if (attribute.AttributeType == typeof(KeyboardViewModelTypeAttribute))
                {
                    // Takes the first constructor argument, so UpperCase yields
                    // typeof(UpperCaseKeyboardViewModel).
                    keyboardViewModelType = attribute.ConstructorArguments.ToList()?.FirstOrDefault().Value as Type;
                    break;
                }
            }

            return keyboardViewModelType;
        }

        public enum KeyboardType
        {
            [KeyboardViewModelTypeAttribute(typeof(UpperCaseKeyboardViewModel))]
            UpperCase,

            [KeyboardViewModelTypeAttribute(typeof(LowerCaseKeyboardViewModel))]
            LowerCase,

            [KeyboardViewModelTypeAttribute(typeof(GreekAlphabetKeyboardViewModel))]
            GreekAlphabet,
        }
    }
}
